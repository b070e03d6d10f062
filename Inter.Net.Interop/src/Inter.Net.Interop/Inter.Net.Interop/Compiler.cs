/*
 * Compiles C# source text into a .NET assembly with CodeDOM's CSharpCodeProvider. The constructor
 * keeps the reference lists and adds fixed framework DLLs to the DLL list, and the one-argument
 * GetAssembly passes those stored lists to the full overload. The full overload adds using
 * directives to the front of the source, adds references, compiles, and on errors throws nested
 * AggregateExceptions that carry nearby source lines.
 */
using Inter.Net.Support.Files;
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Text;

namespace Inter.Net.Interop
{
    /// <summary>
    /// A class to compile C# to a .NET assembly
    /// </summary>
    public class Compiler : ICompiler
    {
        List<string> _dlls;
        List<Assembly> _assemblies;
        List<string> _namespaces;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dlls">List of paths to dll's that will need to be included</param>
        /// <param name="assemblies">List of assemblies to include</param>
        /// <param name="namespaces">List of namespaces required to be as "using" statements</param>
        public Compiler(List<string> dlls, List<Assembly> assemblies, List<string> namespaces)
        {
            _dlls = dlls;

            // AddRange changes the list the caller passed in, so that list gains these five
            // entries, and a null dlls throws here.
            _dlls.AddRange(new List<string>()
            {
                "System.dll",
                "System.Core.dll",
                "System.Data.dll",
                "System.Data.Linq.dll",
                "Dlls/System.Linq.dll".ToPath()
            });

            _assemblies = assemblies;
            _namespaces = namespaces;
        }

        public Assembly GetAssembly(string source)
        {
            return GetAssembly(source, _dlls, _assemblies, _namespaces);
        }

        public Assembly GetAssembly(string source, List<string> dlls, List<Assembly> assemblies, List<string> namespaces)
        {
            var fullSource = new StringBuilder(source);

            // Each using line is inserted at position 0, so the last namespace in the list ends up
            // first in the final source.
            fullSource.Insert(0,  " ");

            if (namespaces != null)
            {

                foreach (var ns in namespaces)
                {   
                    fullSource.Insert(0, string.Format("using {0}; ", ns) + Environment.NewLine);
                }
            }
            

            CSharpCodeProvider provider = new CSharpCodeProvider();
            {


                CompilerParameters parameters = new CompilerParameters
                {
                    GenerateExecutable = false,
                };

                // References to the required assemblies.
                foreach (var dll in dlls)
                {
                    // Unlike namespaces and assemblies, dlls is not null-checked, so a null list
                    // throws here.
                    parameters.ReferencedAssemblies.Add(dll);
                }

                if (assemblies != null)
                {
                    foreach (var assembly in assemblies)
                    {
                        // Assemblies are referenced by their file Location, so each one must have
                        // been loaded from a file on disk.
                        parameters.ReferencedAssemblies.Add(assembly.Location);
                    }
                }

                CompilerResults results = provider.CompileAssemblyFromSource(parameters, fullSource.ToString());
                if (results.Errors.HasErrors)
                {
                    // This first exception becomes the innermost one, because each error wraps the
                    // previous exception, so the last error is outermost.
                    Exception exception = new AggregateException("Compiler Errors");

                    foreach (CompilerError error in results.Errors)
                    {

                        string[] sourceLines = source.Split('\n');

                        var message = string.Format("Line {0},{1}      {2} {3}", error.Line, error.Column, error.ErrorText, Environment.NewLine);

                        for (int i = -10; i < -3; i++)
                        {
                            if (i + error.Line > 0 && i + error.Line < sourceLines.Length -1)
                            {
                                message += sourceLines[error.Line + i] + Environment.NewLine;
                            }
                            else
                            {
                                break;
                            }
                        }



                        exception = new AggregateException(message, exception);
                    }
                    throw exception;
                }

                return results.CompiledAssembly;
            }
        }
    }
}
