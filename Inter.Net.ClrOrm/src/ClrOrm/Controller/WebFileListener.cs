/*
 * Serves static files for a controller. Subscribe stores the controller and hooks Retrieve onto
 * its File delegate, and Unsubscribe removes that handler again. Retrieve passes the request path
 * and WebRoot to GetWebFileInfo, opens the resulting file and copies it into the response.
 */
using System.IO;
using Inter.Net.Extensions;


namespace Inter.Net.Controller
{

    public class WebFileListener : IWebEventListener
    {
        public WebFileListener( string webRoot, string page)
        {
            WebRoot = new DirectoryInfo(webRoot);
            Page = new DirectoryInfo(page);
        }

        public WebFileListener(DirectoryInfo webRoot, DirectoryInfo page)
        {
            WebRoot = webRoot;
            Page = page;
        }

        public IWebController Controller { get; private set; }

        public DirectoryInfo WebRoot { get; set; }

        public DirectoryInfo Page { get; set; }

        public void Subscribe(IWebController controller)
        {
            this.Controller = controller;
            controller.File += Retrieve;
        }

        public void Unsubscribe()
        {
            this.Controller.File -= Retrieve;
        }

        private void Retrieve(HttpEvents.HttpEventArgs context)
        {           
            // Returns early once a handler has written output, because WriteOutputString sets
            // OutputHandled.
            if (context.Authentication.OutputHandled)
                return;
            // A redirect happens only when a target is set and the user is authenticated; an
            // unauthenticated request that has a target still receives the file.
            if (!string.IsNullOrEmpty(context.Authentication.AuthenticatedRedirect))
                if (context.Authentication.Authenticated)
                {
                    context.Response.Redirect(context.Authentication.AuthenticatedRedirect);
                    return;
                }

            context.Request.GetRequestUrl()    
                .GetWebFileInfo(WebRoot.FullName, context)  
                .PreprocessWebFile()
                .PipeToOutputStream(context);
        }
    }
}
