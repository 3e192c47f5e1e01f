/*
 * Caching layer for system settings. CachingSystemSettingsStore passes the cache, the service bus
 * and the SQL system store to CachingSettingsStore, and overrides two hooks to give the
 * system-specific change event and the cache-key prefix. A shared custom cache dependency is
 * exposed under a fixed key.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Caching;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Settings.New
{
    public static class CachingSettingsStoreDependency
    {
        /// <summary>
        /// Any code that needs this dependency must use this exact string.
        /// </summary>
        public static readonly string SettingsDependencyKey = "B7F91447-2168-48E2-93DF-60072F3FC78F";
        /// <summary>
        /// Expression-bodied, so GetCustomDependency runs again on each access instead of being
        /// stored in a field.
        /// </summary>
        public static PelvazoCacheDependency SettingsDependency => CacheDependencies.GetCustomDependency(SettingsDependencyKey);
    }

    [SingleInstance]
    public class CachingSystemSettingsStore : CachingSettingsStore
    {
        public CachingSystemSettingsStore(ICacheProvider cache, IServiceBus serviceBus, ISqlSystemSettingsStore innerStore)
            : base(cache, serviceBus, innerStore)
        {
        }

        protected override IBusEvent SettingsChangedEvent(IEnumerable<string> changedSettings)
        {
            return new SystemSettingsChangedEvent(changedSettings);
        }

        /// <summary>
        /// Delegates to the static helper, so the instance hook and other callers always build
        /// identical keys.
        /// </summary>
        protected override string CacheKey(string key)
        {
            return SettingCacheKey(key);
        }

        /// <summary>
        /// Internal and static, so code in this assembly can build the key without a store
        /// instance; for example, "SmtpPort" becomes "SystemSetting:SmtpPort".
        /// </summary>
        internal static string SettingCacheKey(string key)
        {
            return "SystemSetting:" + key;
        }
    }

    public class SystemSettingsChangedEvent : ISystemSettingsChangedEvent
    {
        public SystemSettingsChangedEvent(IEnumerable<string> changedSettings)
        {
            // Copies the keys once, so the event keeps the list as it was when it was raised.
            ChangedSettings = changedSettings.ToList();
        }

        public IList<string> ChangedSettings { get; }
    }
}
