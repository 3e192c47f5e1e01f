/*
 * Wraps a synchronous action as an IJob by adapting it to AsyncJob's asynchronous signature.
 * Create builds a delegate that ignores the logger and cancellation token, runs the action inline
 * and returns a completed task. SimpleJob stores that delegate with the chosen error behavior and
 * invokes it when asked to perform work.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.Jobs
{
    public class JobBuilder
    {
        public static IJob Create(Action jobAction, JobErrorBehavior errorBehavior = JobErrorBehavior.Fail)
        {
            Func<ILogger, CancellationToken, Task> performActionAsync = (logger, cancellationToken) =>
            {
                // An exception from the action escapes PerformActionAsync synchronously instead of
                // arriving as a faulted task.
                jobAction();
                return Task.CompletedTask;
            };

            return new SimpleJob(performActionAsync, errorBehavior);
        }

        private class SimpleJob : AsyncJob
        {
            private readonly Func<ILogger, CancellationToken, Task> jobAction;

            public SimpleJob(Func<ILogger, CancellationToken, Task> jobAction, JobErrorBehavior errorBehavior)
            {
                this.jobAction = jobAction;
                ErrorBehavior = errorBehavior;
            }

            public override JobErrorBehavior ErrorBehavior { get; }

            protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
            {
                return jobAction(logger, cancellationToken);
            }
        }
    }
}
