using System;
using System.Linq;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits
{
	public static class ModelProcessingLimitHelper
	{
		public const int RollingWindowDays = 7;

		public static readonly TimeSpan RollingWindow = TimeSpan.FromDays(RollingWindowDays);

		private record DailyProcessingTotal(DateTime Date, TimeSpan ProcessDurationToDate);

		public static bool IsRestrictedProcessType(TriggerType triggerType)
		{
			return triggerType is TriggerType.Scheduled or TriggerType.Manual;
		}

		public static TimeSpan? LicensedProcessingDurationLimit(GarmeFen.Licensing.LicenseProvider.ILicenseWrapper license)
		{
			if (license.ProcessingTimeHours is not { } hours)
				return null;

			return TimeSpan.FromHours(hours);
		}

		public static DateTime? ModelProcessRecoveryDate(GarmeFen.Licensing.LicenseProvider.ILicenseWrapper licenseWrapper, ModelProcessingTimeDetails[] details)
		{
			var licensedLimit = LicensedProcessingDurationLimit(licenseWrapper);

			var totalProcessTime = details.Sum(model => model.TotalProcessingTime);
			// Returns null when the licence has no limit or usage is below it.
			if (!(licensedLimit.HasValue && totalProcessTime >= licensedLimit))
				return null;

			var ordered = BuildProcessingTotalsToDate(details);

			// Days run oldest first, each with the total from that day onward. The first day under
			// the limit gives the recovery date, one window after it. Example: 3h, 2h, 2h with a
			// 5h limit gives totals 7h, 4h, 2h, so the second day plus 7 is returned. If no day is
			// under the limit, the last day is used.
			return (ordered.FirstOrDefault(processDate => processDate.ProcessDurationToDate < licensedLimit) ?? ordered.Last()).Date + RollingWindow;
		}

		/// <summary>
		/// The sum runs from the newest day backwards, so the order must be descending before
		/// Select. The captured running total relies on enumerating only once, through ToArray.
		/// </summary>
		private static DailyProcessingTotal[] BuildProcessingTotalsToDate(ModelProcessingTimeDetails[] details)
		{
			var runningTotalToDate = TimeSpan.Zero;

			//Build an array of totals per day in chronological order along with their cumulative total from that point in time onwards
			return details.SelectMany(model => model.TaskTimes) //flatten out all of the tasks
				.GroupBy(taskTime => taskTime.StartDateUtc) // Group all of the tasks by day it started
				.OrderByDescending(group => group.Key.Date) // Order the Groups by Key descending
				.Select(group =>
					new DailyProcessingTotal(
						group.Key.Date,
						runningTotalToDate += group.Sum(taskTime => taskTime.ProcessingTime) //cumulative sum of the time taken for each day in the rolling window
					)
				)
				.Reverse() // reverse the list so it is ascending by date
				.ToArray(); // make in to an array
		}
	}
}
