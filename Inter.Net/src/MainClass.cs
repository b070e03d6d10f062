/*
 * Starts the application by building the dependency container, resolving and starting the web
 * server, then reading console lines until one equals "exit".
 */
using System;
using Inter.Net.Logging;
using Inter.Net.Server;
using Unity;
using Inter.Net.Startup;
namespace Inter.Net
{
	public class MainClass
	{
		public MainClass ()
		{
		}

		public static void Main (string[] args)
		{
			Bootstrapper.Initialize ();

			var web_server = Bootstrapper.ApplicationScope.Resolve<IWebServer> ();
			web_server.Start ();

			while (true) {
				var command = Console.ReadLine ();
				if (command.Equals ("exit")) {
					break;
				}
			}

		}
	}
}
