/*
 * Wraps an HttpListener bound to the configured host and port. Once started, a background thread
 * takes requests one after another and passes each to the dispatcher. An error from a single
 * request is logged, and the loop goes on while the listener is listening.
 */
using System;
using System.Net;
using System.Threading;
using Inter.Net.Controller;
using Inter.Net.Logging;

namespace Inter.Net.Server
{
	/// <summary>
	/// Listens on http://{Home}:{Port}/ and hands each request to the context dispatcher, one at a time.
	/// </summary>
	public class WebServer : IWebServer
	{
		readonly HttpListener listener = new HttpListener ();
		readonly IContextDispatcher dispatcher;
		readonly ILogger logger;

		public WebServer (IConfigurationProvier configProvider, IContextDispatcher dispatcher, ILogger logger)
		{
			this.dispatcher = dispatcher;
			this.logger = logger;
			var config = configProvider.Configuration;
			listener.Prefixes.Add (string.Format ("http://{0}:{1}/", config.Home, config.Port));
		}

		public void Start ()
		{
			listener.Start ();
			logger.Log ("Listening on " + string.Join (", ", listener.Prefixes));
			// As a background thread it does not keep the process alive after the foreground
			// threads end.
			new Thread (Listen) { IsBackground = true }.Start ();
		}

		void Listen ()
		{
			while (listener.IsListening) {
				try {
					dispatcher.Dispatch (listener.GetContext ());
				} catch (Exception e) when (!(e is ThreadAbortException)) {
					// Only the message is logged here, without the stack trace.
					logger.Log (e.Message);
				}
			}
		}
	}
}
