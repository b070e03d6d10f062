using System;
using System.IO;
using System.Net;
using Inter.Net.ClrOrm.Extensions;
using Inter.Net.Extensions;
using Inter.Net.HttpEvents;
using Inter.Net.Logging;

namespace Inter.Net.Controller
{
	/// <summary>
	/// Finds the controller of the requested folder, raises its event for the http method,
	/// then serves the file; answers 404 when nothing is found and 500 on any other error.
	/// </summary>
	public class DefaultContextDispatcher : IContextDispatcher
	{
		readonly ILogger logger;
		readonly IConfigurationProvier configProvider;
		readonly ControllerProvider controllers;

		public DefaultContextDispatcher (ILogger logger, IConfigurationProvier configProvider)
		{
			this.logger = logger;
			this.configProvider = configProvider;
			controllers = new ControllerProvider (configProvider);
		}

		public void Dispatch (HttpListenerContext context)
		{
			var args = new HttpEventArgs (context);
			try {
				var controller = context.Request.GetRequestUrl ()
					.GetWebFileSystemInfo (configProvider.Configuration.WebRoot, args)
					.GetController (controllers);
				// No controller for the requested location gives 404.
				if (controller == null) {
					context.Response.StatusCode = 404;
				} else {
					// The method event runs before the file step.
					controller.Invoke (args).InvokeFileIfAuthenticated (args);
				}
			} catch (FileNotFoundException) {
				// A missing file is answered with 404 without logging. Any other error is logged
				// with method and path, then answered with 500.
				context.Response.StatusCode = 404;
			} catch (Exception e) {
				logger.Log (string.Format ("{0} {1}: {2}", context.Request.HttpMethod, context.Request.Url.AbsolutePath, e));
				context.Response.StatusCode = 500;
			} finally {
				// The response is closed on every path, so the client is not left waiting.
				context.Response.Close ();
			}
		}
	}
}
