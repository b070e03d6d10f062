/*
 * Compiles each .cs file found directly in a directory at run time. Every compiled type whose name
 * ends in "Controller" is attached to the given IWebController as an event listener. Components
 * must be assigned before BindControllers meets a .cs file, because each file resolves
 * ApplicationResources from it. That object supplies the model assembly, used both as a reference
 * and as an import, and it is passed to controllers that need it.
 */
using System;
using System.IO;
using System.Linq;
using Inter.Net.HttpEvents;
using Unity;
using Inter.Net.Interop;
using Inter.Net.Resources;
using System.Collections.Generic;
using System.Reflection;
using Inter.Net.Extensions;
using Inter.Net.Models;
using Dapper;
using Inter.Net.Database;
using Inter.Net.ClrOrm;



namespace Inter.Net.Controller
{

    /// <summary>
    /// The brains of the web application - responsible for loading and compiling 
    /// web controllers.
    /// </summary>
    public static class ControllerService
    {
        /// <summary>
        /// BindControllers resolves ApplicationResources from this container once per .cs file, so
        /// it must be set before any directory holding such files is bound.
        /// </summary>
        public static UnityContainer Components { get; set; }

        /// <summary>
        /// Adds all controllers contained in the given directory to a WebController.
        /// </summary>
        /// <param name="directory">The directory to load from.</param>
        /// <param name="controller">The WebController to register the created instances with.</param>
        public static void BindControllers(this DirectoryInfo directory, IWebController controller)
        {

            // EnumerateFiles does not recurse, and the == comparison is case-sensitive, so
            // subfolders and names such as "Home.CS" are skipped.
            var items = directory.EnumerateFiles().Where(file => file.Extension == ".cs");
            foreach (FileInfo file in items)
            {
                ApplicationResources resources = Components.Resolve<ApplicationResources>();
                string source = File.ReadAllText(file.FullName);
                ICompiler runtimeCompiler;
                var systemassemblies = new List<string>() {
                    "System.dll",
                    "System.Net.dll"
                };
                // References for the compiled controller: the extensions, event, datasource,
                // repository and model-base assemblies, Dapper's assembly, and the compiled model
                // assembly.
                var assemblies = new List<Assembly>()
                    {                          
                        typeof(HttpListenerContextExtensions).Assembly,
                        typeof(IWebEventListener).Assembly,
                        resources.Repositories.ModelAssembly,
                        typeof(IDatasourceProvider).Assembly,
                        typeof(ICrudRepository<>).Assembly,
                        typeof(Datamodel).Assembly,
                        typeof(CommandFlags).Assembly                      
                    };
                // The model namespace is taken from the first type in the model assembly, so First
                // throws if that assembly contains no types.
                var loadednamespaces = new List<string>() {
                        typeof(IWebEventListener).Namespace,
                        resources.Repositories.ModelAssembly.GetTypes().First().Namespace,
                        typeof(IDatasourceProvider).Namespace,
                        typeof(ICrudRepository<>).Namespace,
                        typeof(Datamodel).Namespace,
                        typeof(CommandFlags).Namespace
                        ,typeof(HttpEventArgs).Namespace
                    };
                runtimeCompiler = new Compiler(systemassemblies, assemblies, loadednamespaces);
                var compiledAssembly = runtimeCompiler.GetAssembly(source);
                foreach (Type t in compiledAssembly.GetTypes())
                {
                    // Only the name suffix selects a type, so a matching type that does not
                    // implement IWebEventListener makes the cast throw.
                    if (t.Name.EndsWith("Controller"))
                    {
                        IWebEventListener instance;
                        // The parameterless constructor is tried first; if that attempt throws for
                        // any reason, the type is built again with ApplicationResources as its
                        // only argument.
                        try
                        {
                            instance = (IWebEventListener)Activator.CreateInstance(t);
                        }
                        catch (Exception)
                        {
                            instance = (IWebEventListener)Activator.CreateInstance(t, new object[] { resources });
                        }
                        controller.Add(instance);
                    }
                } 
            }
           

        }

        

        
        

    }
}
