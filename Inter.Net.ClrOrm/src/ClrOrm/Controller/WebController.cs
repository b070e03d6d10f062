/*
 * Holds one delegate for each HTTP verb plus a File delegate, and listeners fill these by
 * subscribing themselves. Add records a listener and calls its Subscribe with this controller, so
 * handlers hook on in the order their listeners are added. The Invoke extension sends a request to
 * the delegate that matches its HTTP method.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Inter.Net.Controller
{
    public class WebController : IWebController
    {
        private readonly List<IWebEventListener> listeners = new List<IWebEventListener>();

        
        public HttpRequestEvent Post { get; set; }
        
        public HttpRequestEvent Get { get; set; }
        
        public HttpRequestEvent Put { get; set; }
        
        public HttpRequestEvent Patch { get; set; }
        
        public HttpRequestEvent Delete { get; set; }

        public HttpRequestEvent File { get; set; }

        public WebFileListener FileListener { get; private set; }
        

        public void Add(IWebEventListener listener)
        {
            listeners.Add(listener);
            listener.Subscribe(this);
        }

        internal void AddFileListener(WebFileListener listener)
        {
            this.FileListener = listener;
            listener.Subscribe(this);
        }
        
    }

   
    public static class WebControllerExtentions
    {
        /// <summary>
        /// Method names are matched case-sensitively. An unset delegate for a known verb is skipped
        /// without error, and any other method, such as HEAD or OPTIONS, throws ArgumentException.
        /// File is reached through InvokeFileIfAuthenticated, not through this switch.
        /// </summary>
        public static IWebController Invoke(this IWebController controller, HttpEvents.HttpEventArgs context)
        {
            switch (context.Request.HttpMethod)
            {
                case "GET": controller.Get?.Invoke(context); break;
                case "POST": controller.Post?.Invoke(context); break;
                case "PUT": controller.Put?.Invoke(context); break;
                case "DELETE": controller.Delete?.Invoke(context); break;
                case "PATCH": controller.Patch?.Invoke(context); break;
                default: throw new ArgumentException("No matching event for http method");
            }
            return controller;
        }
    }
}
