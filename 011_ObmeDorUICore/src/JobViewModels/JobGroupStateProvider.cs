/*
 * Base for group state providers: computes a group's result and its start and end times from the
 * child jobs, leaving state and elapsed time to subclasses.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore.JobViewModels
{
    public abstract class JobGroupStateProvider : IJobGroupStateProvider
    {
        private IJobGroup Job { get; }

        public abstract JobStateViewModel State { get; }

        public JobResultViewModel Result
        {
            get
            {
                // Only finished children whose ErrorBehavior is Continue count, and Error wins
                // over Canceled, so Canceled plus Error gives Error. Anything else, including an
                // empty or still running group, reports Success.
                if (Job.Jobs.Any(
                        c => c.State == JobState.Finished &&
                             c.Result == JobResult.Error &&
                             c.ErrorBehavior == JobErrorBehavior.Continue))
                {
                    return JobResultViewModel.Error;
                }
                else if (Job.Jobs.Any(
                             c => c.State == JobState.Finished &&
                                  c.Result == JobResult.Canceled &&
                                  c.ErrorBehavior == JobErrorBehavior.Continue))
                {
                    return JobResultViewModel.Canceled;
                }
                else
                {
                    return JobResultViewModel.Success;
                }
            }
        }

        /// <summary>
        /// Earliest child start; an empty group gives null.
        /// </summary>
        public DateTime? StartTime =>
            Job.Jobs.None() ? default(DateTime?) :
                Job.Jobs.Min(j => j.StartTime);

        public DateTime? EndTime
        {
            get
            {
                if (Job.Jobs.None())
                    return default(DateTime?);

                // While Running the end is the current UTC time, so elapsed time grows live;
                // otherwise it is the latest child end. Relies on the subclass's State.
                return State == JobStateViewModel.Running ?
                    DateTime.UtcNow :
                    Job.Jobs.Max(j => j.EndTime);
            }
        }

        public abstract TimeSpan ElapsedTime { get; }

        protected JobGroupStateProvider(IJobGroup jobGroup)
        {
            Job = jobGroup;
        }
    }
}
