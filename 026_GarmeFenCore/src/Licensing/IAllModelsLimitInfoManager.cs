using System;

namespace GarmeFen.Core.Licensing
{
    /// <summary>
    /// The portal's view of licensed warehouse storage across all models: consumption against the
    /// licence, breaches counted by process and by day, and whether the one storage-limit
    /// extension period has been used.
    /// </summary>
    public interface IAllModelsLimitInfoManager
    {
        SizeInKilobytes TotalConsumedKb { get; }
        SizeInKilobytes TotalLicensedKb { get; }
        int BreachingProcessesCount { get; }
        int BreachingProcessesLimit { get; }
        int BreachingDaysCount { get; }
        int BreachingDaysLimit { get; }
        bool BreachingDaysExtensionPeriodUsed { get; }

        // The processing-time licence (read by the portal's ModelLimitsApiController): the time all published models
        // have spent processing, the grace period's length and start, and the licensed time (null: unlimited).
        TimeSpan TotalProcessingTimeConsumed();
        TimeSpan ProcessingTimeGracePeriodDaysLimit { get; }
        TimeSpan? ProcessingTimeLicenseLimit { get; }
        DateTime? ProcessingTimeGracePeriodStart { get; }
    }
}
