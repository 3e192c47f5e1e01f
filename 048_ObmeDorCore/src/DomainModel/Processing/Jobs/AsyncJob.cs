/*
 * Runs a single action and records its own timing, state and outcome around the subclass's
 * PerformActionAsync. RunAsync sets StartTime and Running, awaits the action, and then always
 * stamps EndTime and Finished. The result is Success on completion and Canceled on
 * OperationCanceledException; on any other exception it is Error and the exception is rethrown. A
 * subclass can force an Error result afterwards by overriding IsInError.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Exceptions;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public abstract class AsyncJob : IJob
    {
        private JobResult _result;

        public abstract JobErrorBehavior ErrorBehavior { get; }

        protected abstract Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken);

        public async Task RunAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // If the token is already canceled, the action is skipped entirely: the job ends
            // Finished and Canceled, and StartTime stays null.
            if (cancellationToken.IsCancellationRequested)
            {
                _result = JobResult.Canceled;
                EndTime = DateTime.UtcNow;
                State = JobState.Finished;

                return;
            }

            StartTime = DateTime.UtcNow;
            State = JobState.Running;

            try
            {
                await PerformActionAsync(logger, cancellationToken).ConfigureAwait(false);
                _result = JobResult.Success;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is swallowed, so callers see a normal return and must read Result
                // to notice it.
                _result = JobResult.Canceled;
            }
            catch (Exception)
            {
                _result = JobResult.Error;
                throw;
            }
            finally
            {
                EndTime = DateTime.UtcNow;
                State = JobState.Finished;
            }
        }

        public JobState State { get; private set; }

        public JobResult Result => IsInError ? JobResult.Error : _result;

        public DateTime? StartTime { get; private set; }

        public DateTime? EndTime { get; private set; }

        protected virtual bool IsInError => false;

        public virtual IEnumerable<ITaskFailureContext> FailureReasons
        {
            get { yield break; }
        }
    }
}
