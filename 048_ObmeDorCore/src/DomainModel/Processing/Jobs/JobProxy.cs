/*
 * Wraps another job and forwards running, state, timing, result and failure reasons to it
 * unchanged. Subclasses can override only RunAsync and ErrorBehavior, and still report the wrapped
 * job's status.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public abstract class JobProxy : IJob
    {
        protected JobProxy(IJob job)
        {
            Job = job;
        }

        protected IJob Job { get; }

        public virtual Task RunAsync(ILogger logger, CancellationToken cancellationToken)
        {
            return Job.RunAsync(logger, cancellationToken);
        }

        public JobState State => Job.State;

        public JobResult Result => Job.Result;

        public DateTime? StartTime => Job.StartTime;

        public DateTime? EndTime => Job.EndTime;

        public IEnumerable<ITaskFailureContext> FailureReasons => Job.FailureReasons;

        public virtual JobErrorBehavior ErrorBehavior => Job.ErrorBehavior;
    }
}
