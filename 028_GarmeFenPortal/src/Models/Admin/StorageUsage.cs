/*
 * Carries warehouse storage figures to the admin page as an immutable object: the constructor sets
 * every property once and no property has a setter.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Admin
{
    /// <summary>
    /// Warehouse storage usage sent to the admin page, in kilobytes.
    /// </summary>
    [UsedInTypeScript]
    public class StorageUsage
    {
        /// <summary>
        /// Stores the arguments as given, with no checks. Consumed may exceed licensed, and each
        /// breaching count sits beside its limit for comparison, for example 3 of 5 days.
        /// </summary>
        public StorageUsage(long consumedKb, long licensedKb, int breachingProcessesCount, int breachingProcessesLimit,
            int breachingDaysCount, int breachingDaysLimit, bool breachingDaysExtensionPeriodUsed)
        {
            ConsumedKb = consumedKb;
            LicensedKb = licensedKb;
            BreachingProcessesCount = breachingProcessesCount;
            BreachingProcessesLimit = breachingProcessesLimit;
            BreachingDaysCount = breachingDaysCount;
            BreachingDaysLimit = breachingDaysLimit;
            BreachingDaysExtensionPeriodUsed = breachingDaysExtensionPeriodUsed;
        }

        public long ConsumedKb { get; }
        public long LicensedKb { get; }
        public int BreachingProcessesCount { get; }
        public int BreachingProcessesLimit { get; }
        public int BreachingDaysCount { get; }
        public int BreachingDaysLimit { get; }
        public bool BreachingDaysExtensionPeriodUsed { get; }
    }
}
