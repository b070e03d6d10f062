/*
 * Produces a CRUD repository for a model type from no arguments.
 */
namespace Inter.Net.ClrOrm
{
    public interface IRepositoryGenerator
    {
        ICrudRepository<T> GenerateRepository<T>();
    }
}
