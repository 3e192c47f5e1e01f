/*
 * Declares a contract for tracking warehouse storage use against the licensed amount, and counts
 * of breaching processes and days against their limits. It also offers checks for each limit and
 * one for a single model's usage.
 */
using System;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Licensing;

namespace ObmeDor.Core.Warehouse
{
    public interface IWarehouseStorageLimitEnforcer : IAllModelsLimitInfoManager
    {
        SizeInKilobytes TotalConsumedKb { get; }
        SizeInKilobytes TotalLicensedKb { get; }
        int BreachingProcessesCount { get; }
        int BreachingProcessesLimit { get; }
        int BreachingDaysCount { get; }
        int BreachingDaysLimit { get; }

        bool BreachingProcessesLimitExceeded();
        bool BreachingDaysLimitExceeded();
        void UpdateBreachingProcessCount(ILogger logger);
        bool StorageLimitExceeded ();
        /// <summary>
        /// Model usage is passed in megabytes, while the totals above are in kilobytes.
        /// </summary>
        bool StorageLimitExceededByProcessingModel (Guid modelId, SizeInMegabytes modelConsumedMb);

    }
}
