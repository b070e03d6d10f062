/*
 * Opens a SQLite connection once, at construction, and hands that same open connection to every
 * reader of Connection.
 */
using System.Data;
using Inter.Net.Database;
using Mono.Data.Sqlite;

namespace Inter.Net.ClrOrm.Sqlite
{
    public class SqliteConnectionProvider : IDatasourceProvider
    {
        public SqliteConnectionProvider(string connectionString)
        {
            Connection = new SqliteConnection(connectionString);
            Connection.Open();
        }

        public IDbConnection Connection { get; private set; }
    }
}
