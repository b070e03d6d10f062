/*
 * Helpers along the path from a file system location to a response: finding the controller for a
 * location's directory, opening a file for shared reading, and copying a stream into the response
 * and closing it.
 */
using System.IO;
using Inter.Net.Controller;
using Inter.Net.HttpEvents;

namespace Inter.Net.Extensions
{
    public static class FileSystemInfoExtensions
    {
        public static IWebController GetController(this FileSystemInfo location, IControllerProvider provider)
        {
            if (location == null)
                return null;

            // A FileInfo resolves to its containing directory, so all files in one folder share a
            // single controller.
            if (location is DirectoryInfo)
                return provider.GetController((DirectoryInfo)location);
            else
                return provider.GetController(((FileInfo)location).Directory);

        }

        public static Stream PreprocessWebFile(this FileInfo file)
        {            
            if(file == null)
                throw new FileNotFoundException("[404] File Not Found");
            return new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public static void PipeToOutputStream(this Stream source, HttpEventArgs context)
        {
            source.CopyTo(context.Response.OutputStream);
            source.Close();
        }
    }
}
