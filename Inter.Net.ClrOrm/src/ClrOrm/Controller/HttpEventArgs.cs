/*
 * Wraps one HttpListenerContext for event handlers, exposing its request and response together
 * with a fresh AuthenticationMetadata and an EventParams built from an empty string array and the
 * query string; only Parameters can be replaced afterwards.
 */
using System.Net;

namespace Inter.Net.HttpEvents
{
    public class HttpEventArgs
    {               
        public HttpEventArgs(HttpListenerContext context)
        {
            Request = context.Request;
            Response = context.Response;
            Authentication = new AuthenticationMetadata();
            Parameters = new EventParams(new string[0], context.Request.QueryString);
        }

        public HttpListenerRequest Request { get; private set; }

        public HttpListenerResponse Response { get; private set; }

        public AuthenticationMetadata Authentication { get; private set; }

        public EventParams Parameters { get; set; }
    }
}
