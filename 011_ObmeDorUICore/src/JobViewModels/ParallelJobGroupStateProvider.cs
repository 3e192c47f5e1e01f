/*
 * Group state provider for children that run in parallel. Unlike the aggregate provider it reports
 * Waiting when some children are pending but none run, and it computes elapsed time from each
 * child's own time range passed through TimeRangeMerger instead of one span from first start to
 * last end.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels
{
    public class ParallelJobGroupStateProvider : JobGroupStateProvider
    {
        private readonly IJobGroup _jobGroup;

        public ParallelJobGroupStateProvider(IJobGroup jobGroup)
            : base(jobGroup)
        {
            _jobGroup = jobGroup;
        }

        public override JobStateViewModel State
        {
            get
            {
                if (_jobGroup.Jobs.None())
                {
                    return JobStateViewModel.Finished;
                }

                if (_jobGroup.Jobs.All(c => c.State == JobState.Pending))
                {
                    return JobStateViewModel.Pending;
                }

                // Reached only when at least one child has left Pending; e.g. Finished plus
                // Pending gives Waiting, while Running plus Pending gives Running.
                if (_jobGroup.Jobs.Any(c => c.State == JobState.Pending) &&
                    _jobGroup.Jobs.None(c => c.State == JobState.Running))
                {
                    return JobStateViewModel.Waiting;
                }

                if (_jobGroup.Jobs.Any(c => c.State == JobState.Running))
                {
                    return JobStateViewModel.Running;
                }

                return JobStateViewModel.Finished;
            }
        }

        public override TimeSpan ElapsedTime
        {
            get
            {
                // Unstarted children give null ranges, which NotNull removes.
                var timeRanges = _jobGroup.Jobs.Select(GetTimeRangeForJob).NotNull().ToList();

                // An empty list skips the merger and returns zero.
                if (timeRanges.Any())
                {
                    var mergedTimeRanges = TimeRangeMerger.GetMergedTimeRanges(timeRanges);
                    var elapsedTimeParts = mergedTimeRanges.Select(tr => tr.ElapsedTime);
                    // Sums the durations of the ranges the merger returns.
                    return elapsedTimeParts.Aggregate(TimeSpan.Zero, (t1, t2) => t1 + t2);
                }

                return TimeSpan.Zero;
            }
        }

        private static TimeRange GetTimeRangeForJob(IJob job)
        {
            var startTime = job.StartTime;

            if (startTime is null)
                return null;

            var start = startTime.Value;
            // A still running child counts up to the current UTC time.
            var end = job.EndTime ?? DateTime.UtcNow;

            return new TimeRange(start, end);
        }
    }
}
