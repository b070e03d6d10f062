/*
 * Bundles the repository provider and the datasource provider; BindControllers passes this object
 * to controllers built with a one-argument constructor.
 */
using Inter.Net.ClrOrm;
using Inter.Net.Database;

namespace Inter.Net.Resources
{   
    public class ApplicationResources
    {
        public ApplicationResources(IRepositoryProvider repositories, IDatasourceProvider provider)
        {
            Repositories = repositories;
            DatasourceProvider = provider;
        }
           
        public IRepositoryProvider Repositories { get; private set; }

        public IDatasourceProvider DatasourceProvider { get; private set; }
    }
}
