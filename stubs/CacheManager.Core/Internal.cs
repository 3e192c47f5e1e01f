// Stand-in for CacheManager.Core.Internal (not served): the serializer contract with its JSON form, and the cache
// handle base class whose abstract members a handle (such as 026's SQL handle) implements.
using System;
using System.Text;
using CacheManager.Core.Logging;
using Newtonsoft.Json;

namespace CacheManager.Core.Internal
{
    public interface ICacheSerializer
    {
        byte[] Serialize<T>(T value);

        object Deserialize(byte[] data, Type target);
    }

    /// <summary>UTF-8 JSON with the configured settings.</summary>
    public class JsonCacheSerializer : ICacheSerializer
    {
        private readonly JsonSerializerSettings _serializationSettings;
        private readonly JsonSerializerSettings _deserializationSettings;

        public JsonCacheSerializer(JsonSerializerSettings serializationSettings, JsonSerializerSettings deserializationSettings)
        {
            _serializationSettings = serializationSettings ?? new JsonSerializerSettings();
            _deserializationSettings = deserializationSettings ?? new JsonSerializerSettings();
        }

        public byte[] Serialize<T>(T value) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, typeof(T), _serializationSettings));

        public object Deserialize(byte[] data, Type target) => JsonConvert.DeserializeObject(Encoding.UTF8.GetString(data), target, _deserializationSettings);
    }

    public abstract class BaseCacheHandle<TCacheValue> : IDisposable
    {
        protected BaseCacheHandle(CacheManagerConfiguration managerConfiguration, CacheHandleConfiguration configuration)
        {
            ManagerConfiguration = managerConfiguration ?? throw new ArgumentNullException(nameof(managerConfiguration));
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public CacheManagerConfiguration ManagerConfiguration { get; }

        public CacheHandleConfiguration Configuration { get; }

        protected abstract ILogger Logger { get; }

        public abstract int Count { get; }

        public abstract void Clear();

        public abstract void ClearRegion(string region);

        public abstract bool Exists(string key);

        public abstract bool Exists(string key, string region);

        /// <summary>
        /// The item goes to AddInternalPrepared exactly as given. CacheManager first applies the
        /// handle's configured expiration when the item uses the default expiration mode.
        /// </summary>
        public bool Add(CacheItem<TCacheValue> item) => AddInternalPrepared(item ?? throw new ArgumentNullException(nameof(item)));

        public void Put(CacheItem<TCacheValue> item) => PutInternalPrepared(item ?? throw new ArgumentNullException(nameof(item)));

        public CacheItem<TCacheValue> GetCacheItem(string key) => GetCacheItemInternal(key);

        /// <summary>
        /// A null region falls back to the key-only lookup, and neither the key nor the region is
        /// checked. CacheManager throws on a null or blank key, and on a null or blank region in
        /// this overload.
        /// </summary>
        public CacheItem<TCacheValue> GetCacheItem(string key, string region) => region == null ? GetCacheItemInternal(key) : GetCacheItemInternal(key, region);

        public bool Remove(string key) => RemoveInternal(key);

        public bool Remove(string key, string region) => region == null ? RemoveInternal(key) : RemoveInternal(key, region);

        protected abstract CacheItem<TCacheValue> GetCacheItemInternal(string key);

        protected abstract CacheItem<TCacheValue> GetCacheItemInternal(string key, string region);

        protected abstract bool RemoveInternal(string key);

        protected abstract bool RemoveInternal(string key, string region);

        protected abstract bool AddInternalPrepared(CacheItem<TCacheValue> item);

        protected abstract void PutInternalPrepared(CacheItem<TCacheValue> item);

        public virtual void Dispose()
        {
        }
    }
}
