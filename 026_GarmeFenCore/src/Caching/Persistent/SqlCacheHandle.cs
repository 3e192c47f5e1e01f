/*
 * Implements a CacheManager cache handle that keeps items in ICacheRepository instead of memory.
 * Each read, write, removal, clear and count goes straight to the repository, and calls that move
 * values also pass the handle's serializer. Overloads that take only a key use an empty string as
 * the region, so an item addressed without a region and one in region "" are the same entry.
 * FailedToAddCacheItemException puts the region and key into its message.
 */
using System;
using CacheManager.Core;
using CacheManager.Core.Internal;
using CacheManager.Core.Logging;

namespace GarmeFen.Core.Caching.Persistent
{
    public class FailedToAddCacheItemException : Exception
    {
        public FailedToAddCacheItemException(string region, string key) : base($"Region: {region} Key: {key}")
        {
        }
    }

    public class SqlCacheHandle<TCacheValue> : BaseCacheHandle<TCacheValue>
    {
        private readonly ICacheSerializer _serializer;
        private readonly ICacheRepository _cacheRepository;
        protected override ILogger Logger { get; }

        /// <summary>
        /// BaseCacheHandle needs only the two configuration objects. CacheManager supplies the
        /// logger factory, serializer and repository when it builds the handle, and the repository
        /// is the extra argument given to WithHandle.
        /// </summary>
        public SqlCacheHandle(CacheManagerConfiguration managerConfiguration, CacheHandleConfiguration configuration, ILoggerFactory loggerFactory, ICacheSerializer serializer, ICacheRepository cacheRepository)
            : base(managerConfiguration, configuration)
        {
            _serializer = serializer;
            _cacheRepository = cacheRepository;
            Logger = loggerFactory.CreateLogger(this);
        }

        public override void Clear()
        {
            _cacheRepository.DeleteAll();
        }

        public override void ClearRegion(string region)
        {
            _cacheRepository.ClearRegion(region);
        }

        public override bool Exists(string key)
        {
            return _cacheRepository.Exists(key, string.Empty);
        }

        public override bool Exists(string key, string region)
        {
            return _cacheRepository.Exists(key, region);
        }

        protected override CacheItem<TCacheValue> GetCacheItemInternal(string key)
        {
            return _cacheRepository.GetCacheItem<TCacheValue>(key, string.Empty, _serializer);
        }

        protected override CacheItem<TCacheValue> GetCacheItemInternal(string key, string region)
        {
            return _cacheRepository.GetCacheItem<TCacheValue>(key, region, _serializer);
        }
        protected override bool RemoveInternal(string key)
        {
            return _cacheRepository.Remove(key, string.Empty);
        }

        protected override bool RemoveInternal(string key, string region)
        {
            return _cacheRepository.Remove(key, region);
        }
        /// <summary>
        /// The base class calls this once it has prepared the item. The repository decides whether
        /// an existing key blocks the add, and its boolean is returned unchanged.
        /// </summary>
        protected override bool AddInternalPrepared(CacheItem<TCacheValue> item)
        {
            return _cacheRepository.Add(item, _serializer);
        }
        protected override void PutInternalPrepared(CacheItem<TCacheValue> item)
        {
            _cacheRepository.Put(item, _serializer);
        }

        public override int Count
        {
            get
            {
                return _cacheRepository.Count;
            }
        }
    }
}
