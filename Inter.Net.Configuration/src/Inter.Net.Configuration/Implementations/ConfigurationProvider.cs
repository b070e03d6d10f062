/*
 * Accepts a configuration only when its web root directory exists, stores it, then passes it to
 * the change callback.
 */
using Inter.Net.Configuration;
using System;
using System.IO;

namespace Inter.Net.Implementations
{
    public class ConfigurationProvider : IConfigurationProvier
    {

        public ConfigurationProvider()
        {
            
        }

        public IServerConfiguration Configuration { get; private set; }

        public void SetConfiguration(IServerConfiguration configuration)
        {
            // A missing directory throws here and leaves the previous Configuration in place.
            if (!new DirectoryInfo(configuration.WebRoot).Exists)
            {
                throw new ArgumentException("Web Root directory not found.");
            }

            this.Configuration = configuration;
            // Runs after the assignment, so the handler sees Configuration already updated;
            // skipped when no handler is set.
            ServerConfigurationChanged?.Invoke(configuration);
        }

        public ServerConfigurationChangedEventHandler ServerConfigurationChanged { get; set; }
    }
}
