/*
 * Derives a group's displayed state and elapsed time from its child jobs, treating the group as
 * one continuous span from the earliest child start to the latest end.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels
{
    public class AggregateJobStateProvider : JobGroupStateProvider
    {
        private readonly IJobGroup _jobGroup;

        public AggregateJobStateProvider(IJobGroup jobGroup)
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

                // Reached only when some child has left Pending, so a mix such as Finished plus
                // Pending counts as Running, not Finished.
                if (_jobGroup.Jobs.Any(c => c.State == JobState.Pending || c.State == JobState.Running))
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
                if (StartTime is null)
                    return TimeSpan.Zero;

                // With no end known, the span runs to the current UTC time and keeps growing on
                // each read.
                var endTime = EndTime ?? DateTime.UtcNow;

                return endTime - StartTime.Value;
            }
        }
    }
}
