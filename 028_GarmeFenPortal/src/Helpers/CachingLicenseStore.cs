/*
 * Puts a shared cache in front of the application-settings license store. Reads are served from
 * the cache when an entry is present. Writes go to the underlying store and broadcast a
 * license-changed event on the service bus. The class is also registered as an observer of license
 * changes, database configuration and startup status. On those notifications it clears the cached
 * license and security entries, so the next GetLicense reloads from the store. Other license-info
 * calls pass straight through.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using Pelvazo.Caching;
using Pelvazo.ServiceBus.Api;
using Serilog;

namespace GarmeFen.Portal.Helpers
{
   [SingleInstance(As = new[] { typeof(ILicenseStore), typeof(ILicenseChangedObserver), typeof(IDatabaseConfiguredObserver), typeof(IAppStartupStatusObserver) })]
   public class CachingLicenseStore : ILicenseStore, ILicenseChangedObserver, IDatabaseConfiguredObserver, IAppStartupStatusObserver
   {
      private const string CacheKey = "License";

      private Core.Licensing.IApplicationSettingsLicenseStore _applicationSettingsLicenseStore;
      private IServiceBus _serviceBus;
      private ICacheProvider _cache;
      private ILogger _log;

      public CachingLicenseStore(Core.Licensing.IApplicationSettingsLicenseStore applicationSettingsLicenseStore, IServiceBus serviceBus, ICacheProvider cache, ILogger log)
      {
         _applicationSettingsLicenseStore = applicationSettingsLicenseStore;
         _serviceBus = serviceBus;
         _cache = cache;
         _log = log;
      }

      public ILicenseWrapper GetLicense()
      {
         // A missing entry, or one that is not an ILicenseWrapper, reads as null and triggers a
         // reload.
         var license = _cache.Shared[CacheKey] as ILicenseWrapper;

         if (license == null)
         {
            license = _applicationSettingsLicenseStore.GetLicense();

            // A real license is cached under the license dependency with no expiry of its own. The
            // null license gets a 5-second sliding expiry, so a missing license is checked again
            // soon instead of staying cached.
            if (license != LicenseWrapper.NullLicense)
            {
               _cache.Shared.Insert(CacheKey, license, CacheDependencies.License);
            }
            else
            {
               _cache.Shared.Insert(CacheKey, license, CacheDependencies.License, CacheExpireType.Sliding, TimeSpan.FromSeconds(5));
            }
         }

         return license;
      }

      public void SetLicense(Guid clientGuid, byte[] licenseWad)
      {
         _log.Information("License changed");
         _applicationSettingsLicenseStore.SetLicense(clientGuid, licenseWad);
         // The event only announces the change; this method does not clear the cache itself.
         _serviceBus.Broadcast(new Core.Licensing.LicenseChangedEvent());
      }

      public void SaveLicenseUpdateTime()
      {
         _applicationSettingsLicenseStore.SaveLicenseUpdateTime();
      }

      public LicenseInfo GetLicenseInfo()
      {
         return _applicationSettingsLicenseStore.GetLicenseInfo();
      }

      public void UpdateLicenseInfo(LicenseInfo updated)
      {
         _applicationSettingsLicenseStore.UpdateLicenseInfo(updated);
      }

      // A notification with no payload always clears the cached entries.
      public void OnNext()
      {
         ClearCache();
      }

      public void OnNext(InitializationStatus status)
      {
         // Only the Uninitialized and PersistenceUpgraded statuses clear the cache; every other
         // status leaves it as is.
         if(status == InitializationStatus.Uninitialized || status == InitializationStatus.PersistenceUpgraded)
            ClearCache();
      }

      private void ClearCache()
      {
         // Removal uses the license and security dependency keys rather than CacheKey.
         _cache.Shared.Remove(CacheDependencies.LicenseKey);
         _cache.Shared.Remove(CacheDependencies.SecurityKey);
      }
   }
}
