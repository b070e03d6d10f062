/*
 * Carries the result of an authentication check for a request, plus the redirect targets that go
 * with it.
 */
using System;

using Inter.Net.Controller;
using Inter.Net.Interop;

namespace Inter.Net.HttpEvents
{
    public class AuthenticationMetadata
    {
        /// <summary>
        /// Defaults to true, so a request counts as authenticated unless something sets this to
        /// false.
        /// </summary>
        public bool Authenticated { get; set; } = true;
        public bool OutputHandled { get; set; }

        public string UnauthenticatedRedirect { get; set; }
        public string AuthenticatedRedirect { get; set; }

        /// <summary>
        /// True when either redirect target is set, whatever the Authenticated flag says.
        /// </summary>
        public bool IsRedirected()
        {
            return !String.IsNullOrEmpty(UnauthenticatedRedirect) || !String.IsNullOrEmpty(AuthenticatedRedirect);
        }
    }
}
