/*
 * Hands out CRUD repositories for model types and keeps one RepositoryGenerator per type, so each
 * type's repository source is compiled at most once against the model provider's assembly.
 */
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Inter.Net.ClrOrm
{
    public class RepositoryProvider : IRepositoryProvider
    {
        private readonly IModelProvider _modelProvider;
        private readonly Dictionary<Type, RepositoryGenerator> _repositoryGenerators = new Dictionary<Type, RepositoryGenerator>();

        public RepositoryProvider(IModelProvider modelProvider)
        {
            _modelProvider = modelProvider;
        }

        public Assembly ModelAssembly
        {
            get
            {
                return _modelProvider.GetModelsAssembly();
            }
        }
        
        public ICrudRepository<T> GetRepository<T>(Inter.Net.Database.IDatasourceProvider provider)
        {
            if (!_repositoryGenerators.ContainsKey(typeof(T)))
                _repositoryGenerators[typeof(T)] = new RepositoryGenerator(_modelProvider.GetModelsAssembly(), typeof(T));
            // GetRepository returns object. The dynamic cast converts it to ICrudRepository<T> at
            // run time and throws if the generated class is not compatible.
            return (dynamic)_repositoryGenerators[typeof(T)].GetRepository(provider);
        }
    }
}
