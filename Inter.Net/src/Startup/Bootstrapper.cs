/*
 * Builds the application's single Unity container by creating a logger, loading JSON
 * configuration, wiring the model, repository, dispatcher and SQLite providers into shared
 * resources, and registering the web server and file listener types. Initialize must run before
 * anything resolves from ApplicationScope.
 */
using Unity;
using Unity.Lifetime;
using Inter.Net.Logging;
using Inter.Net.Support.Files;
using Inter.Net.Controller;
using Inter.Net.Resources;
using Inter.Net.Implementations;
using Inter.Net.Configuration;
using Inter.Net.ClrOrm;
using Inter.Net.ClrOrm.Sqlite;
using Inter.Net.Database;

namespace Inter.Net.Startup
{
	public static class Bootstrapper
	{
		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		static UnityContainer container = new UnityContainer ();

		static public UnityContainer ApplicationScope {
			get {
				return container;
			}
		}

		static public void Initialize ()
		{
			ILogger logger = new ConsoleLoggerWithTextDump ();
			Register (logger);

			// Configuration is loaded here, before the providers below, because the database root
			// and the connection string are read from it.
			var config_provider = new ConfigurationProvider ();
			config_provider.SetConfiguration (ServerConfiguration.Deserialize ("Configuration/config.json".ToPath ()));
			Register<IConfigurationProvier> (config_provider, new ContainerControlledLifetimeManager ());

			IModelProvider model_provider = new ModelProvider (new System.IO.DirectoryInfo (config_provider.Configuration.DbRoot));
			Register (model_provider);

			IRepositoryProvider repository_provider = new RepositoryProvider (model_provider);
			Register (repository_provider);

			Register<IContextDispatcher> (new DefaultContextDispatcher (logger, config_provider));
			IDatasourceProvider sql_provider = new SqliteConnectionProvider (config_provider.Configuration.ConnectionString);
			var app_data = new ApplicationResources (repository_provider, sql_provider);
			Register (app_data);

			ControllerService.Components = ApplicationScope;

			// Registered as a type rather than an instance, so the container builds the server on
			// first resolve and then reuses it.
			ApplicationScope.RegisterType<Inter.Net.Server.IWebServer, Inter.Net.Server.WebServer> (
				new ContainerControlledLifetimeManager ());

			ApplicationScope.RegisterType<WebFileListener> (new ContainerControlledLifetimeManager ());
		}

		/// <summary>
		/// Registers an existing instance. Without a lifetime manager, a container-controlled one
		/// is used, so every resolve returns this same object.
		/// </summary>
		internal static void Register<T> (T item, LifetimeManager manager = null)
		{
			if (manager == null) {
				manager = new ContainerControlledLifetimeManager ();
			}
			ApplicationScope.RegisterInstance (item, (IInstanceLifetimeManager)manager);
		}
	}
}
