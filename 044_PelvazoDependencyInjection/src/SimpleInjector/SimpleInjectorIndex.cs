/*
 * Looks up keyed implementations of TService by key. The constructor keeps only the keyed entries
 * whose key is a TKey and whose service type is exactly TService, mapping each key to its
 * implementation type; the indexer resolves that type from the container on each access.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    public class SimpleInjectorIndex<TKey, TService> : IIndex<TKey, TService>
    {
        private readonly global::SimpleInjector.Container _container;

        private readonly Dictionary<TKey, System.Type> _types;

        public SimpleInjectorIndex(global::SimpleInjector.Container container,
            IReadOnlyCollection<SimpleInjectorKeyedService> keyedTypes)
        {
            _container = container;
            // Two matching entries with the same key make ToDictionary throw an ArgumentException
            // here.
            _types = keyedTypes
                .Where(k => k.Key is TKey && k.ServiceType == typeof(TService))
                .ToDictionary(k => (TKey) k.Key, k => k.ImplementationType);
        }

        /// <summary>
        /// An unknown key throws KeyNotFoundException, which TryGetValue avoids by checking the map
        /// first.
        /// </summary>
        public TService this[TKey key] => (TService) _container.GetInstance(_types[key]);

        public bool TryGetValue(TKey key, out TService value)
        {
            if (_types.ContainsKey(key))
            {
                value = this[key];
                return true;
            }

            value = default;
            return false;
        }
    }

    /// <summary>
    /// One key, service and implementation triple, matched by key and service type and resolved
    /// through the implementation type.
    /// </summary>
    public class SimpleInjectorKeyedService
    {
        public SimpleInjectorKeyedService(object key, System.Type serviceType, System.Type implementationType)
        {
            ServiceType = serviceType;
            ImplementationType = implementationType;
            Key = key;
        }

        public object Key { get; }

        public System.Type ServiceType { get; }

        public System.Type ImplementationType { get; }
    }
}
