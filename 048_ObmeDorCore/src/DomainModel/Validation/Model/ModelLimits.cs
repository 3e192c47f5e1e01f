namespace ObmeDor.Core.DomainModel.Validation.Model
{
    using System;

    /// <summary>
    /// Fixed limits used by model validation. All three are 60, and each property returns a new
    /// value on every read.
    /// </summary>
    public static class ModelLimits
    {
        /// <summary>
        /// Number of days allowed within a breach setting
        /// </summary>
        public static int BreachingDaysLimit => 60;

        /// <summary>
        /// Number of processes allowed within a breach setting
        /// </summary>
        public static int BreachingProcessesLimit => 60;

        /// <summary>
        /// The upper limit for how long an expected process can be overdue before no longer being shown as currently processing.
        /// </summary>
        public static TimeSpan ProcessingTimeGracePeriodDaysLimit => TimeSpan.FromDays(60);
    }
}
