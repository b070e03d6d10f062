/*
 * Compiles C# source text into an in-memory assembly with CodeDOM's CSharpCodeProvider and turns
 * any compiler errors into one thrown exception. It can also call a named method on a class taken
 * from such an assembly. The FileInfo overload only checks for a .cs file, reads it and defers to
 * the string overload.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.IO;

namespace Inter.Net.Controller
{
    internal static class RuntimeCompileService
    {
        internal static Assembly BuildAssembly(FileInfo file, IEnumerable<string> assemblies = null)
        {
            if (file.Extension == ".cs")
            {
                return BuildAssembly(File.ReadAllText(file.FullName), assemblies);
            }
            throw new ArgumentException("Invalid file.");
        }

        internal static Assembly BuildAssembly(string code, IEnumerable<string> assemblies = null)
        {
            var provider = new CSharpCodeProvider();
            CompilerParameters parameters = new CompilerParameters()
            {
                GenerateExecutable = false,
                GenerateInMemory = true
            };

            // Each name is added to ReferencedAssemblies exactly as given; when the list is null,
            // no names are added.
            if (assemblies != null)
            {
                foreach (string requiredassembly in assemblies)
                {
                    parameters.ReferencedAssemblies.Add(requiredassembly);
                }
            }

            
                
            var compiled = provider.CompileAssemblyFromSource(parameters, 
                new string[] { code }
            );

            // Entries are chained with the newest outermost, each AggregateException wrapping the
            // one before it. Example: errors at 3,5 and then 9,1 throw the 9,1 exception, whose
            // inner exception holds 3,5. Warnings in the collection are chained too.
            if (compiled.Errors.HasErrors)
            {
                Exception aggregate = null;
                foreach (CompilerError compError in compiled.Errors)
                {
                    if(aggregate == null)
                        aggregate = new AggregateException(String.Format("Line {0},{1}      {2}", compError.Line, compError.Column, compError.ErrorText));
                    else
                        aggregate = new AggregateException(String.Format("Line {0},{1}      {2}", compError.Line, compError.Column, compError.ErrorText), aggregate);
                }
                if (aggregate != null)
                    throw aggregate;
                else
                    throw new Exception("Compiler has errors but does not have any errors. How on earth did you do that?");                
            }
            return compiled.CompiledAssembly;

        }


            
        /// <summary>
        /// Creates the class through its parameterless constructor and calls a public method with
        /// no arguments; an unknown class or method name gives null rather than an exception.
        /// </summary>
        internal static object ExecuteCode(Assembly asm, string classname, string functionname)
        {
            object res = asm.CreateInstance(classname);
            Type type = res?.GetType();
            MethodInfo mi = type?.GetMethod(functionname);
            return mi?.Invoke(res, new object[] { });
        }
    }
}
