using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Caching;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Keeps the stored text of each setting read in the shared cache (under CacheKey, depending on
    /// the settings dependency); a change goes to the inner store, drops the changed keys from the
    /// cache and is broadcast so other servers drop theirs too.
    /// </summary>
    public abstract class CachingSettingsStore : ISettingsStore
    {
        // Stands in the cache for a setting the store holds no value for.
        private static readonly object NoValue = new object();

        private readonly ICacheProvider _cache;
        private readonly IServiceBus _serviceBus;
        private readonly ISettingsStore _innerStore;

        protected CachingSettingsStore(ICacheProvider cache, IServiceBus serviceBus, ISettingsStore innerStore)
        {
            _cache = cache;
            _serviceBus = serviceBus;
            _innerStore = innerStore;
        }

        protected abstract IBusEvent SettingsChangedEvent(IEnumerable<string> changedSettings);

        protected abstract string CacheKey(string key);

        public string GetSetting(ISetting setting)
        {
            var cacheKey = CacheKey(setting.Key);
            var cached = _cache.Shared[cacheKey];
            if (cached != null)
            {
                return cached == NoValue ? null : (string)cached;
            }
            var value = _innerStore.GetSetting(setting);
            // No time-based expiry: a change drops the entry (Changed, the settings dependency), and the cache's own
            // timeout is itself a setting (CacheTimeoutMinutes), which would be read again while it is being cached.
            _cache.Shared.Insert(cacheKey, (object)value ?? NoValue, CachingSettingsStoreDependency.SettingsDependency, CacheExpireType.Never);
            return value;
        }

        public void RemoveSetting(string key)
        {
            _innerStore.RemoveSetting(key);
            Changed(new[] { key });
        }

        public void ChangeSettings(Action<ISettingWriter> doChanges)
        {
            var changed = new List<string>();
            _innerStore.ChangeSettings(writer => doChanges(new RecordingWriter(writer, changed)));
            Changed(changed);
        }

        private void Changed(IReadOnlyCollection<string> keys)
        {
            if (keys.Count == 0)
            {
                return;
            }
            foreach (var key in keys)
            {
                _cache.Shared.Remove(CacheKey(key));
            }
            _serviceBus.Broadcast(SettingsChangedEvent(keys.Distinct().ToList()));
        }

        private sealed class RecordingWriter : ISettingWriter
        {
            private readonly ISettingWriter _inner;
            private readonly List<string> _keys;

            public RecordingWriter(ISettingWriter inner, List<string> keys)
            {
                _inner = inner;
                _keys = keys;
            }

            public void Write(string key, string value, bool isSecure)
            {
                _inner.Write(key, value, isSecure);
                _keys.Add(key);
            }
        }
    }
}
