/*
 * Decides whether consumed warehouse storage is over the licensed size and tracks how long a
 * breach has lasted, reading and writing its counters through the licence store. Licensed size
 * comes from the licence, consumption from the all-models manager. The storage check passes only
 * when a licensed size exists, the data-limits switch is on and consumption is strictly above the
 * limit. UpdateBreachingProcessCount records a breach by bumping a stored counter and stamping its
 * start, or clears both once storage is back within the limit. The processes and days checks pair
 * those stored counters with a live storage check, while the per-model check projects totals in
 * gigabytes against a buffered limit.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Controllers;
using ObmeDor.Warehouse.AzureSql;
using Pelvazo.Time;
using GarmeFen.Licensing.LicenseProvider;
using Serilog;

namespace ObmeDor.UI.DataLimits
{
    /// <summary>
    /// Registered as a single shared instance, so every caller reads and updates the same licence
    /// info through one enforcer (also as the portal's storage totals, GarmeFen.Core.Licensing).
    /// </summary>
    [SingleInstance(As = new[] {typeof(IWarehouseStorageLimitEnforcer), typeof(GarmeFen.Core.Licensing.IAllModelsLimitInfoManager)})]
    public class WarehouseStorageLimitEnforcer : IWarehouseStorageLimitEnforcer
    {
        private IAllModelsDataLimitManager allModelsLimitInfoManager;
        private ILicenseStore licenseStore;
        private BreachingProcessesLimit breachingProcessesLimit;
        private BreachingDaysLimit breachingDaysLimit;
        private IAzureSqlWarehouseSizeLimitBufferCalculator azureSqlWarehouseSizeLimitBufferCalculator;
        private IClock clock;

        public WarehouseStorageLimitEnforcer(IAllModelsDataLimitManager allModelsLimitInfoManager,
            ILicenseStore licenseStore,
            BreachingProcessesLimit breachingProcessesLimit,
            BreachingDaysLimit breachingDaysLimit,
            IAzureSqlWarehouseSizeLimitBufferCalculator azureSqlWarehouseSizeLimitBufferCalculator,
            IClock clock)
        {
            this.allModelsLimitInfoManager = allModelsLimitInfoManager;
            this.licenseStore = licenseStore;
            this.breachingProcessesLimit = breachingProcessesLimit;
            this.breachingDaysLimit = breachingDaysLimit;
            this.azureSqlWarehouseSizeLimitBufferCalculator = azureSqlWarehouseSizeLimitBufferCalculator;
            this.clock = clock;
        }

        public SizeInKilobytes TotalConsumedKb => allModelsLimitInfoManager.TotalConsumedKbSafe();

        public SizeInKilobytes TotalLicensedKb
        {
            get
            {
                // Each read fetches the licence again; a null size means no storage limit, and
                // e.g. 500 MB becomes 512000 KB.
                var license = licenseStore.GetLicense();
                if (license.WarehouseSizeMb == null)
                    return null;

                return new SizeInKilobytes(license.WarehouseSizeMb.Value * 1024);
            }
        }

        public int BreachingProcessesCount => licenseStore.GetLicenseInfo().BreachingProcessesCount;

        public int BreachingProcessesLimit => breachingProcessesLimit.Value;

        // Whole days since the stored breach start by the injected clock, truncated, so a breach
        // 36 hours old gives 1; with no start stored it gives 0.
        public int BreachingDaysCount => licenseStore.GetLicenseInfo().BreachingSince
            .Maybe(date => (clock.UtcNow - date.Value).Days)
            .Or(0);

        public int BreachingDaysLimit => breachingDaysLimit.Value;

        // The one extension of the breaching days is used once its start has been stored.
        public bool BreachingDaysExtensionPeriodUsed => licenseStore.GetLicenseInfo().BreachingExtensionPeriodStarted.HasValue;

        public TimeSpan TotalProcessingTimeConsumed() => allModelsLimitInfoManager.TotalProcessingTimeConsumed();

        public TimeSpan ProcessingTimeGracePeriodDaysLimit => ObmeDor.Core.DomainModel.Validation.Model.ModelLimits.ProcessingTimeGracePeriodDaysLimit;

        public TimeSpan? ProcessingTimeLicenseLimit => ProcessingTimeLimits.ModelProcessingLimitHelper.LicensedProcessingDurationLimit(licenseStore.GetLicense());

        public DateTime? ProcessingTimeGracePeriodStart => licenseStore.GetLicenseInfo().ProcessingTimeGracePeriodStart;

        public bool StorageLimitExceeded()
        {
            // A null licensed size or a disabled switch short-circuits to false; consumption equal
            // to the limit is not a breach.
            return TotalLicensedKb != null &&
                CoreSwitch.EnforceDataLimits.Enabled &&
                TotalConsumedKb > TotalLicensedKb;
        }

        public bool BreachingProcessesLimitExceeded()
        {
            // Reaching the limit counts (>=), but the live storage check must also pass, so a high
            // stored count alone never triggers it.
            return BreachingProcessesCount >= BreachingProcessesLimit && StorageLimitExceeded();
        }

        public bool BreachingDaysLimitExceeded()
        {
            return BreachingDaysCount >= BreachingDaysLimit && StorageLimitExceeded();
        }

        public void UpdateBreachingProcessCount(ILogger logger)
        {
            // Same test as StorageLimitExceeded, written inline.
            if (TotalLicensedKb != null &&
                CoreSwitch.EnforceDataLimits.Enabled &&
                TotalConsumedKb > TotalLicensedKb)
            {
                var licenseInfo = licenseStore.GetLicenseInfo();
                // Each call made while over the limit adds one.
                licenseInfo.BreachingProcessesCount++;
                // Only set on the first breaching call, so the day count keeps running from the
                // original start.
                licenseInfo.BreachingSince ??= clock.UtcNow;

                // Stored before logging because the count and day getters below read the licence
                // info back from the store.
                licenseStore.UpdateLicenseInfo(licenseInfo);

                logger.ForContext("BreachingProcessesCount", BreachingProcessesCount)
                    .ForContext("BreachingProcessesLimit", BreachingProcessesLimit)
                    .ForContext("BreachingDaysCount", BreachingDaysCount)
                    .ForContext("BreachingDaysLimit", BreachingDaysLimit)
                    .ForContext("TotalConsumed", $"{(long)TotalConsumedKb / 1024} MB")
                    .ForContext("TotalLicensed", $"{(long)TotalLicensedKb / 1024} MB")
                    .Warning("Licensed storage limit has been exceeded.");
            }
            else
            {
                // Any call made while within the limit, without a limit or with the switch off
                // resets both values, so the next breach counts from zero.
                var licenseInfo = licenseStore.GetLicenseInfo();
                licenseInfo.BreachingProcessesCount = 0;
                licenseInfo.BreachingSince = null;
                licenseStore.UpdateLicenseInfo(licenseInfo);
            }
        }

        public bool StorageLimitExceededByProcessingModel(Guid modelId, SizeInMegabytes modelConsumedMb)
        {
            return TotalLicensedKb != null &&
                CoreSwitch.EnforceDataLimits.Enabled &&
                new SizeInMegabytes((long)allModelsLimitInfoManager.TotalConsumedMbExceptModel(modelId) + (long)modelConsumedMb).ToSizeInGigabytes() >=
                azureSqlWarehouseSizeLimitBufferCalculator.LicensedDataLimitBuffer(
                    TotalLicensedKb.ToSizeInGigabytes());
        }
    }

    // Named IAllModelsLimitInfoManager in another version; renamed as that name is 026's storage totals
    // (GarmeFen.Core.Licensing), which the other files of this namespace read.
    public interface IAllModelsDataLimitManager
    {
        DataLimitsViewModel GetViewModel();
        void UpdateLimit(IEnumerable<ModelLimitUpdateModel> models);
        SizeInKilobytes TotalConsumedKbSafe();
        /// <summary>
        /// Lets a caller swap one model's stored consumption for a new figure when projecting the
        /// total.
        /// </summary>
        SizeInMegabytes TotalConsumedMbExceptModel(Guid modelId);
        /// <summary>The processing time of all published models (as the processing-time limit evaluator totals it).</summary>
        TimeSpan TotalProcessingTimeConsumed();
    }
}
