/*
 * Works out a job group's state from timestamps set around RunAsync instead of storing it. No
 * StartTime means Pending, StartTime without EndTime means Running, and EndTime means Finished.
 * RunAsync runs PerformActionAsync, or CancelChildrenAsync when the token is already canceled.
 * EndTime is set in a finally block, so the job reads Finished even after an exception. Result and
 * failure reasons come from the children.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public abstract class JobWithChildren : IJobGroup, IJob
    {
        /// <summary>
        /// Gets called by JobWithChildren when cancellation has been requested before at least parts of RunAsync could have been executed.
        /// Should call RunAsync on child jobs explicitly passing a cancelled cancellationtoken.
        /// Must not throw!
        /// </summary>
        protected abstract Task CancelChildrenAsync(ILogger logger);

        protected abstract Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken);

        public abstract IReadOnlyList<IJob> Jobs { get; }

        public virtual DateTime? StartTime { get; private set; }

        public virtual DateTime? EndTime { get; private set; }

        public virtual IEnumerable<ITaskFailureContext> FailureReasons => Jobs.SelectMany(j => j.FailureReasons);

        public async Task RunAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // StartTime is set before the cancellation check, so a canceled run also records both
            // times and passes through Running.
            StartTime = DateTime.UtcNow;

            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    await CancelChildrenAsync(logger).ConfigureAwait(false);
                    return;
                }

                await PerformActionAsync(logger, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                EndTime = DateTime.UtcNow;
            }
        }

        public virtual JobState State
        {
            get
            {
                if (HasFinishedRunning)
                    return JobState.Finished;
                if (!HasStartedRunning)
                    return JobState.Pending;
                return JobState.Running;
            }
        }

        /// <summary>
        /// Computed from the children by JobGroupResult instead of from a field of this job.
        /// </summary>
        public virtual JobResult Result => JobGroupResult.GetResult(this);

        public abstract JobErrorBehavior ErrorBehavior { get; }

        private bool HasStartedRunning => StartTime.HasValue;

        private bool HasFinishedRunning => EndTime.HasValue;
    }
}
