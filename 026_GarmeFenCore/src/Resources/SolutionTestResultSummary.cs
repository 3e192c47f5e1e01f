/*
 * Mutable record of one test run: start and finish times, duration in seconds, culture and
 * date-time overrides, and failure count.
 */
using System;

namespace GarmeFen.Core.Resources
{
    public class SolutionTestResultSummary
    {
        public DateTime TestStartDate { get; set; }

        public DateTime TestFinishDate { get; set; }

        public string CurrentCultureOverride { get; set; }

        public double TimeTakenSeconds { get; set; }

        public DateTime DateTimeOverride { get; set; }

        public int FailureCount { get; set; }
    }
}
