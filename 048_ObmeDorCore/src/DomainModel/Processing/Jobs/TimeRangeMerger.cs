/*
 * Merges overlapping or touching time ranges into disjoint ranges ordered by start time.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public static class TimeRangeMerger
    {
        public static List<TimeRange> GetMergedTimeRanges(List<TimeRange> timeRanges)
        {
            var mergedRanges = new List<TimeRange>();

            if (timeRanges.Count == 0)
            {
                return mergedRanges;
            }

            // The fold carries one open range and flushes it into mergedRanges at each gap; the
            // last carried range is added below, so 1-3, 2-5, 7-8 gives 1-5, 7-8.
            var result = timeRanges
                .OrderBy(t => t.StartTime)
                .Aggregate((acc, next) => MergeRanges(acc, next, mergedRanges));

            if (result != null)
            {
                mergedRanges.Add(result);
            }

            return mergedRanges;
        }

        private static TimeRange MergeRanges(TimeRange acc, TimeRange next, List<TimeRange> mergedRanges)
        {
            // An end equal to the next start still merges, so 1-3 and 3-4 give 1-4.
            if (acc.EndTime >= next.StartTime)
            {
                return acc with { EndTime = acc.EndTime > next.EndTime ? acc.EndTime : next.EndTime };
            }

            mergedRanges.Add(acc);
            return next;
        }
    }
}
