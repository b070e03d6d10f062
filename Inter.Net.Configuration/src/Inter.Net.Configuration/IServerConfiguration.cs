/*
 * Read-only server settings: content paths, host, connection string and port.
 */
namespace Inter.Net
{
    public interface IServerConfiguration
    {
        string WebRoot { get; }

        string DbRoot { get; }

        string Home { get; }

        string ConnectionString { get; }

        int Port { get; }
    }
}
