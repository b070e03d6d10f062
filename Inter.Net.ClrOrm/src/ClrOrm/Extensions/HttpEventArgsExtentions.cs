/*
 * Writes a string to the response as UTF-8 bytes and then sets OutputHandled, which makes the file
 * listener skip serving a file.
 */
using Inter.Net.HttpEvents;
using System.Text;

namespace Inter.Net.Extensions
{
    public static class HttpEventArgsExtentions
    {
        public static void WriteOutputString(this HttpEventArgs context, string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Authentication.OutputHandled = true;
        }
    }
}
