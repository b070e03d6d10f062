/*
 * Defines a holder for the current server configuration with a callback for changes.
 */
namespace Inter.Net
{
    public delegate void ServerConfigurationChangedEventHandler(IServerConfiguration configuration);
    public interface IConfigurationProvier
    {
        IServerConfiguration Configuration { get; }

        void SetConfiguration(IServerConfiguration configuration);

        /// <summary>
        /// A plain delegate property rather than an event, so assigning it replaces any handler
        /// already set.
        /// </summary>
        ServerConfigurationChangedEventHandler ServerConfigurationChanged { get; set; }
    }
}
