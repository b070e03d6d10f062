/*
 * Decides whether a request is served through the controller's File delegate or redirected.
 */
using Inter.Net.Controller;
using Inter.Net.HttpEvents;

namespace Inter.Net.ClrOrm.Extensions
{
    public static class IWebControllerExtensions
    {
        public static IWebController InvokeFileIfAuthenticated(this IWebController controller, HttpEventArgs context)
        {

            // Only authenticated GET requests reach File. Otherwise the unauthenticated redirect
            // takes precedence over the authenticated one, and with neither set nothing is
            // written.
            if (context.Authentication.Authenticated && context.Request.HttpMethod.Equals("GET"))
            {
                controller.File?.Invoke(context);
            }
            else if (!string.IsNullOrEmpty(context.Authentication.UnauthenticatedRedirect))
            {
                context.Response.Redirect(context.Authentication.UnauthenticatedRedirect);
            }
            else if (!string.IsNullOrEmpty(context.Authentication.AuthenticatedRedirect))
            {
                context.Response.Redirect(context.Authentication.AuthenticatedRedirect);
            }
            return controller;
        }


    }
}
