/*
 * JSON-backed server settings whose path properties go through ToPath whenever they are assigned.
 * InitConfig writes a default development file unless one exists or overwrite is true, and
 * Deserialize reads such a file back.
 */
using Inter.Net.Support.Files;
using Newtonsoft.Json;
using System.IO;

namespace Inter.Net.Configuration
{
    public class ServerConfiguration : IServerConfiguration
    {
        private string _webRoot;
        private string _dbRoot;

        public ServerConfiguration()
        {

        }

        public int Port { get; set; }

        public string Home { get; set; }

        public string WebRoot {
            get
            {
                return _webRoot;
            }

            set
            {
                // Applied on every set, so values loaded by Deserialize are converted as well.
                _webRoot = value.ToPath();
            }
        }

        public string DbRoot {
            get
            {
                return _dbRoot;
            }

            set
            {
                _dbRoot = value.ToPath();
            }
        }

        public string ConnectionString { get; set; }

        public static void InitConfig(bool overwrite = false)
        {
            // File.WriteAllText does not create folders, so a missing Configuration directory
            // makes the write throw.
            var path = "Configuration/config.json".ToPath();
            if (!overwrite && File.Exists(path))
                return;
            ServerConfiguration config = new ServerConfiguration
            {
                Port = 8080,
                Home = "localhost",
                WebRoot = ("../../../../web_source_dev/").ToPath(),
                DbRoot = ("../../../../db_source_dev/").ToPath(),
                ConnectionString = "Data Source=" + ("../../../../db_source_dev/data.db").ToPath() + "; Version=3;"
            };
            // Newtonsoft writes the public properties by default, so the private backing fields
            // are not written separately.
            var configText = JsonConvert.SerializeObject(config, Formatting.Indented);
            File.WriteAllText(path, configText);
        }

        public static ServerConfiguration Deserialize(string path)
        {
            // Keys missing from the file leave their defaults: Port 0 and null strings.
            return JsonConvert.DeserializeObject<ServerConfiguration>(File.ReadAllText(path));
        }
    }
}
