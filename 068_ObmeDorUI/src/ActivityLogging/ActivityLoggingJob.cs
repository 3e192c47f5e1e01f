using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.Jobs;
using Serilog;

namespace ObmeDor.UI.ActivityLogging
{
	/// <summary>
	/// Base of the processing jobs' activity-logging wrappers (068's ActivityLoggingJobFactory and
	/// ActivityLoggingProcessScriptJobFactory make them; no file held it): every job member reads the wrapped job, and
	/// running it runs the wrapped job inside a timed activity, which is logged (with the job's times, result and failure
	/// reasons) when the run ends, failed or not.
	/// </summary>
	public abstract class ActivityLoggingJob : IJob
	{
		private readonly IJob _job;
		private readonly JobActivity _activity;
		private readonly IModellerTimedActivityLoggerFactory _loggerFactory;

		protected ActivityLoggingJob(IJob job, JobActivity activity, IModellerTimedActivityLoggerFactory loggerFactory)
		{
			_job = job;
			_activity = activity;
			_loggerFactory = loggerFactory;
		}

		public IEnumerable<ITaskFailureContext> FailureReasons => _job.FailureReasons;

		public JobErrorBehavior ErrorBehavior => _job.ErrorBehavior;

		public JobState State => _job.State;

		public JobResult Result => _job.Result;

		public DateTime? StartTime => _job.StartTime;

		public DateTime? EndTime => _job.EndTime;

		public async Task RunAsync(ILogger logger, CancellationToken cancellationToken)
		{
			using (_loggerFactory.Create(_activity, _activity))
			{
				await _job.RunAsync(logger, cancellationToken);
			}
		}
	}
}
