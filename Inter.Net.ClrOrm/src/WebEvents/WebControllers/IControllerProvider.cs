/*
 * Maps a directory to the web controller that handles requests for it.
 */
using System.IO;

namespace Inter.Net.Controller
{
    public interface IControllerProvider
    {
        IWebController GetController(DirectoryInfo directory);
    }
}
