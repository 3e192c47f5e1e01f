/*
 * Holds grace period date arithmetic and four result records for a processing time limit check;
 * the warning and blocked results carry per-model details and licensed hours.
 */
using System;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.UI.DataLimits.ProcessingTimeLimits;

namespace ObmeDor.UI.Processing
{
    public record ProcessingTimeGracePeriod(TimeSpan GracePeriodDuration, DateTime? StartDate = null)
    {
        /// <summary>
        /// With no start date, IsWithinGracePeriod is false and DaysLeft is 0.
        /// </summary>
        public static ProcessingTimeGracePeriod Default => new(
            ModelLimits.ProcessingTimeGracePeriodDaysLimit);

        /// <summary>
        /// Start is cut to midnight first: 1 March 14:00 plus 3 days ends 4 March 00:00.
        /// </summary>
        private DateTime? EndDate => StartDate?.Date + GracePeriodDuration;

        /// <summary>
        /// Compares calendar dates only; a null end gives false.
        /// </summary>
        public bool IsWithinGracePeriod(DateTime utcNow) => EndDate?.Date > utcNow.Date;

        /// <summary>
        /// Clamped at zero; end 4 March with now 2 March 09:00 gives 2.
        /// </summary>
        public int DaysLeft(DateTime utcNow) => EndDate is null ? 0 : Math.Max((EndDate.Value - utcNow.Date).Days, 0);
    }

    public record UnrestrictedProcessingTimeEvaluation : IProcessingTimeLimitEvaluation;

    public record NotExceedingProcessingTimeEvaluation : IProcessingTimeLimitEvaluation;

    public record WarningProcessingTimeEvaluation(
        ModelProcessingTimeDetails[] ModelProcessingTimeDetails,
        int LicensedHours,
        ProcessingTimeGracePeriod GracePeriodInfo)
        : IProcessingTimeLimitEvaluation;

    public record BlockedProcessingTimeEvaluation(
        ModelProcessingTimeDetails[] ModelProcessingTimeDetails,
        int LicensedHours)
        : IProcessingTimeLimitEvaluation;
}
