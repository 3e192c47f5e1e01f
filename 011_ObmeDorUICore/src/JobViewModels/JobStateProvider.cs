/*
 * Reports a single job's state and result to view models, mapping both enums with ConvertByText
 * and passing its start and end times through unchanged.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels
{
    public class JobStateProvider : IJobStateProvider
    {
        private IJob Job { get; }

        public JobStateProvider(IJob job)
        {
            Job = job;
        }

        public JobStateViewModel State => Job.State.ConvertByText<JobState, JobStateViewModel>();

        public JobResultViewModel Result => Job.Result.ConvertByText<JobResult, JobResultViewModel>();

        public DateTime? StartTime => Job.StartTime;

        public DateTime? EndTime => Job.EndTime;
    }
}
