/*
 * Runs a single job and exposes its completion as a Task, so callers can await Run for a
 * StatefulTaskResult or watch Task on its own. Subclasses supply the dispatch id, extra info and
 * view model tree. Run must be called at most once, because the completion source can be completed
 * only one time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UICore
{
    public abstract class JobProgressTask<TJob, TExtraInfo> : IJobProgressTask<TExtraInfo>
        where TJob : IJob
        where TExtraInfo : class
    {
        private readonly TaskCompletionSource<object> _taskCompletionSource;

        protected readonly TJob Job;

        public abstract string DispatchId { get; }

        public abstract TExtraInfo ExtraInfo { get; }

        public abstract IJobViewModelTreeRootNode CreateViewModel();

        protected JobProgressTask(TJob job)
        {
            Job = job;
            // Completed only inside Run, so until Run ends Task stays pending.
            _taskCompletionSource = new TaskCompletionSource<object>();
        }

        public Task Task => _taskCompletionSource.Task;

        public async Task<StatefulTaskResult> Run(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                await Job.RunAsync(logger, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Exceptions for which AlwaysThrow holds fault Task and are then rethrown here.
                if (e.AlwaysThrow())
                {
                    _taskCompletionSource.SetException(e);
                    throw;
                }

                logger.Warning(e, "Unexpected error running job {JobType}", Job.GetType().Name);
                // Task is faulted here as well, so awaiting Task throws even though Run itself
                // returns Error.
                _taskCompletionSource.SetException(e);
                return StatefulTaskResult.Error;
            }

            _taskCompletionSource.SetResult(null);
            // RunAsync finishing without an exception is not success by itself: the job's own
            // Result is mapped with ConvertByText.
            return Job.Result.ConvertByText<JobResult, StatefulTaskResult>();
        }
    }
}
