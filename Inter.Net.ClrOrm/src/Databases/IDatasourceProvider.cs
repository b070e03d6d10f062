/*
 * Exposes a single database connection through which callers run their queries.
 */
using System.Data;

namespace Inter.Net.Database
{
    public interface IDatasourceProvider
    {
        IDbConnection Connection { get; }
    }
}
