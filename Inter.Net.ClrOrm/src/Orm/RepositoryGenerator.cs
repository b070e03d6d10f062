/*
 * Generates, compiles and instantiates a repository class for one model type. RepositoryTemplate
 * fills a C# source template with the type's name and its public instance property names.
 * GetRepository compiles that source against Dapper and the datasource and model assemblies, finds
 * the generated type by name and constructs it with the datasource provider. The instance is then
 * kept, so the first provider passed is bound to every later result.
 */
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Inter.Net.Database;
using Inter.Net.Interop;
using Inter.Net.Models;

namespace Inter.Net.ClrOrm
{
    public class RepositoryGenerator
    {
        /// <summary>
        /// Model type whose name gives the generated class name and table name, and whose public
        /// instance properties give the column list.
        /// </summary>
        public readonly Type RepositoryType;
        /// <summary>
        /// Compiled model assembly, referenced so the generated source can name the model type.
        /// </summary>
        public readonly Assembly ModelSourceAssembly;

        /// <summary>
        /// Holds the first repository built; once it is set, GetRepository returns it and ignores
        /// its provider argument.
        /// </summary>
        private object repository;

        public RepositoryGenerator(Assembly modelSourceAssembly, Type repositoryType)
        {
            ModelSourceAssembly = modelSourceAssembly;
            RepositoryType = repositoryType;
        }

        public object GetRepository(IDatasourceProvider provider)
        {
            if (repository != null)
                return repository;

            // Dapper.dll is referenced by file name. The imports are the datasource namespace, the
            // model type's own namespace and the Datamodel namespace.
            ICompiler compiler = new Compiler(new List<string>() {
                        "Dapper.dll"
                    },
                    new List<Assembly>()
                    {
                            typeof(IDatasourceProvider).Assembly,
                            typeof(ICrudRepository<>).Assembly,
                            ModelSourceAssembly,
                            typeof(Datamodel).Assembly
                    },
                    new List<string>() {
                        typeof(IDatasourceProvider).Namespace,
                        RepositoryType.Namespace,
                        typeof(Datamodel).Namespace
                    });

            // Example: for Customer the lookup is
            // "Inter.Net.DynamicAssemblies.Repositories.CustomerRepository", which must match the
            // template's namespace and class name. If it does not, GetType returns null and
            // CreateInstance throws.
            Type repotype = compiler.GetAssembly(RepositoryTemplate).GetType(String.Format("Inter.Net.DynamicAssemblies.Repositories.{0}Repository", RepositoryType.Name));

            repository = Activator.CreateInstance(repotype, new object[] { provider });
            return repository;

        }

        public string RepositoryTemplate
        {
            get
            {
                // Example: a type Customer with properties Id and Name yields "insert into
                // Customers (Id,Name) values (@Id,@Name)" and "update Customers set Id = @Id,Name
                // = @Name where Id = @Id". Create and Delete pass the whole list to Dapper's
                // Execute, which runs the statement once per item inside one transaction, while
                // Update over a list opens one transaction per model. Writes roll back only on
                // SqlException. Read buffers every row of the table and wraps the list with
                // AsQueryable, so later filters run in memory.
                return String
                    .Format(
                    @"
            using System.Collections.Generic;
            using System.Data;
            using System.Linq;
            using System.Data.Linq;
            using System.Data.SqlClient;
            using Inter.Net.ClrOrm;
            using Dapper;

            namespace Inter.Net.DynamicAssemblies.Repositories
            {{        

                public class {0}Repository : ICrudRepository<{1}>
    

                {{
                    public readonly IDatasourceProvider Datasource;

                    public {2}Repository(IDatasourceProvider source)
                    {{
                        this.Datasource = source;
                    }}

                    public void Create ({3} model)
                    {{
                        Create(new List<{4}>() {{ model }});
                    }}

                    public void Create (IEnumerable < {5} > models)
                    {{
                        foreach (var model in models)
                        {{
                            model.BeforeUpdate();
                        }}
                        using (IDbTransaction transaction = Datasource.Connection.BeginTransaction())
                        {{
                            try
                            {{
                                Datasource.Connection.Execute(""insert into {6}s ({7}) values ({8})"",
                                models,
                                transaction)
                                ;
                                transaction.Commit();
                            }}
                            catch (SqlException)
                            {{
                                transaction.Rollback();
                                throw;
                            }}
                        }}
                    }}

                    public IQueryable<{9}> Read ()
                    {{
                        return Datasource.Connection.Query<{10}>(""select * from {11}s"").AsQueryable();
                    }}

                    public void Update ({12} model)
                    {{
                        model.BeforeUpdate();
                        using (IDbTransaction transaction = Datasource.Connection.BeginTransaction())
                        {{
                            try
                            {{
                                Datasource.Connection.Execute(""update {13}s set {14} where Id = @Id"",
                                model,
                                transaction);
                                transaction.Commit();
                            }}
                            catch (SqlException)
                            {{
                                transaction.Rollback();
                                throw;
                            }}
                        }}
                    }}

                    public void Update (IEnumerable < {15} > models)
                    {{
                        foreach (var model in models)
                        {{
                           Update(model);
                        }}

                    }}

                    public void Delete ({16} model)
                    {{
                        Delete(new List<{17}>() {{ model }});
                    }}

                    public void Delete (IEnumerable < {18} > models)
                    {{
                        using (IDbTransaction transaction = Datasource.Connection.BeginTransaction())
                        {{
                            try
                            {{
                                Datasource.Connection.Execute(""delete from {19}s where Id = @Id"",
                                models,
                                transaction);
                                transaction.Commit();
                            }}
                            catch (SqlException)
                            {{
                                transaction.Rollback();
                                throw;
                            }}
                        }}
                    }}
                }}
            }}"
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , String.Join(",", RepositoryType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => p.Name))
                    , String.Join(",", RepositoryType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => ("@" + p.Name)))
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , String.Join(",", RepositoryType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => (p.Name + " = @" + p.Name)))
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name
                    , RepositoryType.Name);
            }
        }


    }
}
