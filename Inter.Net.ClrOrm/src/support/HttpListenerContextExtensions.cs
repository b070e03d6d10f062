/*
 * Reads a request body as UTF-8 text and builds the path used to look up a requested file.
 */
using System.IO;
using System.Net;
using System.Text;
using Inter.Net.Support.Files;

namespace Inter.Net.Extensions
{
    public static class HttpListenerContextExtensions
    {
        
        public static string GetRequestContents(this HttpListenerRequest request)
        {
            // Disposing the reader also disposes the input stream, so the body can be read only
            // once.
            using (Stream inputStream = request.InputStream)
            {
                using (var reader = new StreamReader(inputStream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static string GetRequestUrl(this HttpListenerRequest request)
        {
            var url = request.Url.AbsolutePath;
            // When RawUrl starts with "/", no referrer is used, so "/img/a.png" becomes
            // "//img/a.png" before ToPath; otherwise the referrer's path is put in front.
            var referrer = request.RawUrl.StartsWith("/") ? string.Empty : request.UrlReferrer.AbsolutePath;

            return string.Format("{0}/{1}", referrer, url).ToPath();
        }
    }
}
