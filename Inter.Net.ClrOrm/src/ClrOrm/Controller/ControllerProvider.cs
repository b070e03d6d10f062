/*
 * Keeps one WebController per directory, keyed by the directory's full path with a trailing
 * separator, so later requests for the same folder reuse the controller already built. The first
 * request for a directory creates the controller, adds a WebFileListener rooted at the configured
 * web root, and then lets BindControllers compile and attach the directory's .cs controllers.
 */
using System.Collections.Generic;
using System.IO;
using Inter.Net.Support.Files;

namespace Inter.Net.Controller
{
    public class ControllerProvider : IControllerProvider
    {
        public readonly DirectoryInfo WebRoot;
        private readonly Dictionary<string, IWebController> _controllers = new Dictionary<string, IWebController>();

        public ControllerProvider(IConfigurationProvier configProvider)
        {
            WebRoot = new DirectoryInfo(configProvider.Configuration.WebRoot);
        }

        public IWebController GetController(DirectoryInfo directory)
        {
            IWebController controller;
            string path = directory.FullName;
            // Adding the separator gives "/site/a" and "/site/a/" the same cache key before ToPath
            // runs.
            if (!path.EndsWith("/") && !path.EndsWith("\\"))
            {
                path = (path + "/").ToPath();
            }
            if (!_controllers.ContainsKey(path))
            {
                controller = new WebController();
                var fileListener = new WebFileListener(WebRoot, directory);
                controller.Add(fileListener);
                directory.BindControllers(controller);
                _controllers.Add(path, controller);
            }
            else
            {
                controller = _controllers[path];
            }
            return controller;
        }
    }
}
