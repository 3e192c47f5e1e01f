/*
 * Contract for an asynchronous job. Alongside RunAsync it exposes the job's state, result, start
 * and end times, failure reasons and error behavior.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.Jobs
{
    public interface IJob
    {
        IEnumerable<ITaskFailureContext> FailureReasons { get; }
        /// <summary>
        /// Should a TaskFailureContext be created?
        /// </summary>
        JobErrorBehavior ErrorBehavior { get; }
        /// <summary>
        /// Each run takes a Serilog logger and a cancellation token.
        /// </summary>
        Task RunAsync(ILogger logger, CancellationToken cancellationToken);
        JobState State { get; }
        JobResult Result { get; }
        /// <summary>
        /// StartTime and EndTime are nullable, so either may have no value.
        /// </summary>
        DateTime? StartTime { get; }
        DateTime? EndTime { get; }
    }
}
