/*
 * Lets callers get the assembly that holds the model types.
 */
using System.Reflection;

namespace Inter.Net.ClrOrm
{
    public interface IModelProvider
    {
        Assembly GetModelsAssembly();
    }
}
