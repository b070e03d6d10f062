using System.Reflection;
using Inter.Net.Configuration;
using Inter.Net.Database;

namespace Inter.Net.ClrOrm
{
    /// <summary>
    /// The datasource is passed on each call rather than held, so one provider can build
    /// repositories over different datasources.
    /// </summary>
    public interface IRepositoryProvider
    {
        /// <summary>
        /// The assembly holding the models.
        /// </summary>
        /// <value>The model assembly.</value>
        Assembly ModelAssembly { get; }

        /// <summary>
        /// Returns a crud repository for T, using the specified datasource provider.
        /// </summary>
        /// <returns>The repository.</returns>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        ICrudRepository<T> GetRepository<T>(IDatasourceProvider provider);
    }
}
