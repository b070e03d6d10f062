/*
 * Declares create, read, update and delete for one model type, and each write takes either a
 * single model or a sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Inter.Net.ClrOrm
{
    public interface ICrudRepository<T>
    {
        void Create(T model);
        void Create(IEnumerable<T> models);

        IQueryable<T> Read();

        void Update(T model);
        void Update(IEnumerable<T> models);

        void Delete(T model);
        void Delete(IEnumerable<T> models);
    }
}
