/*
 * Holds one replaceable handler for each HTTP verb, plus one for file requests, and accepts
 * listeners.
 */
using Inter.Net.HttpEvents;

namespace Inter.Net.Controller
{
    /// <summary>
    /// Handlers return nothing, so they act only on the request context they are given.
    /// </summary>
    public delegate void HttpRequestEvent(HttpEventArgs context);

    public interface IWebController
    {
        HttpRequestEvent Get { get; set; }
        HttpRequestEvent Post { get; set; }
        HttpRequestEvent Put { get; set; }
        HttpRequestEvent Delete { get; set; }
        HttpRequestEvent Patch { get; set; }

        HttpRequestEvent File { get; set; }

        void Add(IWebEventListener listener);
    }
}
