// Stand-in for CacheManager.Core's CacheFactory and ICacheManager<T> (not served): a manager over the configured cache
// handles (each made from its type with the manager and handle configurations, the logger factory, the JSON serializer
// and the handle's extra arguments); reads go to the first handle that has the item, writes to every handle.
using System;
using System.Collections.Generic;
using System.Linq;
using CacheManager.Core.Internal;
using CacheManager.Core.Logging;

namespace CacheManager.Core
{
    public interface ICacheManager<TCacheValue> : IDisposable
    {
        string Name { get; }

        bool Add(CacheItem<TCacheValue> item);

        void Put(CacheItem<TCacheValue> item);

        bool Remove(string key, string region);

        void ClearRegion(string region);

        CacheItem<TCacheValue> GetCacheItem(string key, string region);
    }

    public static class CacheFactory
    {
        public static ICacheManager<object> Build(string cacheName, Action<ConfigurationBuilderCachePart> settings) => Build<object>(cacheName, settings);

        public static ICacheManager<TCacheValue> Build<TCacheValue>(string cacheName, Action<ConfigurationBuilderCachePart> settings)
        {
            var configuration = new CacheManagerConfiguration { Name = cacheName };
            settings?.Invoke(new ConfigurationBuilderCachePart(configuration));
            return new BaseCacheManager<TCacheValue>(configuration);
        }
    }

    public sealed class BaseCacheManager<TCacheValue> : ICacheManager<TCacheValue>
    {
        private readonly IReadOnlyList<BaseCacheHandle<TCacheValue>> _handles;

        public BaseCacheManager(CacheManagerConfiguration configuration)
        {
            Name = configuration.Name;
            var loggerFactory = configuration.LoggerFactoryType == null
                ? new NullLoggerFactory()
                : (ILoggerFactory)Activator.CreateInstance(configuration.LoggerFactoryType, configuration.LoggerFactoryArguments);
            var serializer = new JsonCacheSerializer(configuration.SerializationSettings, configuration.DeserializationSettings);
            _handles = configuration.Handles.Select(h => CreateHandle(configuration, h, loggerFactory, serializer)).ToList();
        }

        private static BaseCacheHandle<TCacheValue> CreateHandle(CacheManagerConfiguration configuration, CacheHandleConfiguration handle, ILoggerFactory loggerFactory, ICacheSerializer serializer)
        {
            var type = handle.HandleType.IsGenericTypeDefinition ? handle.HandleType.MakeGenericType(typeof(TCacheValue)) : handle.HandleType;
            var arguments = new object[] { configuration, handle, loggerFactory, serializer }.Concat(handle.ConfigurationTypes).ToArray();
            return (BaseCacheHandle<TCacheValue>)Activator.CreateInstance(type, arguments);
        }

        public string Name { get; }

        public bool Add(CacheItem<TCacheValue> item)
        {
            var added = false;
            foreach (var handle in _handles)
            {
                added |= handle.Add(item);
            }
            return added;
        }

        public void Put(CacheItem<TCacheValue> item)
        {
            foreach (var handle in _handles)
            {
                handle.Put(item);
            }
        }

        public bool Remove(string key, string region)
        {
            var removed = false;
            foreach (var handle in _handles)
            {
                removed |= handle.Remove(key, region);
            }
            return removed;
        }

        public void ClearRegion(string region)
        {
            foreach (var handle in _handles)
            {
                handle.ClearRegion(region);
            }
        }

        /// <summary>
        /// Returns the first handle's hit without copying it into the handles before it.
        /// CacheManager, unlike this stub, adds an item found in a later handle to the earlier
        /// ones.
        /// </summary>
        public CacheItem<TCacheValue> GetCacheItem(string key, string region) =>
            _handles.Select(h => h.GetCacheItem(key, region)).FirstOrDefault(i => i != null);

        public void Dispose()
        {
            foreach (var handle in _handles)
            {
                handle.Dispose();
            }
        }
    }
}
