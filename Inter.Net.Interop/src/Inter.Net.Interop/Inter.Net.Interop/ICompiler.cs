using System.Reflection;

namespace Inter.Net.Interop
{
    /// <summary>
    /// An interface to compile C# to a .NET assembly
    /// </summary>
    public interface ICompiler
    {
        /// <summary>
        /// Takes C# source text and returns the assembly compiled from it.
        /// </summary>
        Assembly GetAssembly(string source);
    }
}
