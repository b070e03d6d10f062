/*
 * Builds the model assembly when the provider is constructed. Every .cs file directly in the data
 * root is joined inside one "Models" namespace block and compiled. For each compiled type that
 * does not yet have one, a SQLite create-table script is then written beside the model files. The
 * assembly is kept and returned by GetModelsAssembly, so the model files are read and compiled
 * only once per provider.
 */
using Inter.Net.ClrOrm.Sqlite;
using Inter.Net.Interop;
using Inter.Net.Models;
using Inter.Net.Support.Files;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Reflection;
using System.Text;

namespace Inter.Net.ClrOrm
{
    public class ModelProvider : IModelProvider
    {
        public DirectoryInfo DataRoot { get; private set; }

        private readonly Assembly modelAssembly;

        public ModelProvider(DirectoryInfo dataRoot)
        {
            DataRoot = dataRoot;

            StringBuilder builder = new StringBuilder();

            // Each file's text is placed inside this single namespace block, in enumeration order,
            // so every model file must compile when wrapped in that block.
            builder.Append("namespace Models { ");
            foreach (FileInfo file in DataRoot.EnumerateFiles())
            {
                if (file.Extension.Equals(".cs"))
                {
                    builder.Append(Environment.NewLine);
                    builder.Append(File.ReadAllText(file.FullName));
                }
            }
            builder.Append(" } ");

            // No system assembly names are passed. The references are the Datamodel assembly and
            // the assembly holding StringLengthAttribute, and "System" is added to the import
            // list.
            ICompiler compiler = new Compiler(new List<string>(),
                            new List<Assembly>()
                            {
                            typeof(Datamodel).Assembly,
                            typeof(StringLengthAttribute).Assembly
                            },
                            new List<string>() { typeof(Datamodel).Assembly.GetName().Name,
                                                typeof(StringLengthAttribute).Assembly.GetName().Name,
                                                "System"
                            });
            modelAssembly = compiler.GetAssembly(builder.ToString());
            GenerateTableQueryFiles();
        }

        public Assembly GetModelsAssembly()
        {          
            return modelAssembly;
        }

        private void GenerateTableQueryFiles()
        {
            SQLiteTableGenerator gen = new SQLiteTableGenerator();
            foreach (Type type in modelAssembly.GetTypes())
            {
                // Example: a type Customer under /data gives "/data/Customer.sql" before ToPath.
                // An existing script is never overwritten, so changing a model does not refresh
                // its script until that file is deleted.
                string fileName = (DataRoot.FullName + "/" + type.Name + ".sql").ToPath();
                if (!File.Exists(fileName))
                {
                    string createTableQuery = gen.GetCreateTableQuery(type);
                    File.WriteAllText(fileName, createTableQuery);
                }
            }
        }
    }
}
