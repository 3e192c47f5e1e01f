/*
 * Adds activity logging around an IMaterializeSourceJob. The base class gets the inner job with
 * the activity and logger factory, and the interface members here forward to the inner job.
 */
using System;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Processing
{
	public class MaterializeSourceActivityLoggingJob : ActivityLoggingJob, IMaterializeSourceJob
	{
		private readonly IMaterializeSourceJob materializeSourceJob;

		public MaterializeSourceActivityLoggingJob(IMaterializeSourceJob materializeSourceJob, JobActivity activity, IModellerTimedActivityLoggerFactory loggerFactory)
			: base(materializeSourceJob, activity, loggerFactory)
		{
			this.materializeSourceJob = materializeSourceJob;
		}

		public IPipeline Pipeline => materializeSourceJob.Pipeline;

		/// <summary>
		/// Delegates to the inner job, so a visitor dispatches on the inner job's own type rather
		/// than on this wrapper.
		/// </summary>
		public T Accept<T>(IMaterializeSourceJobVisitor<T> visitor)
		{
			return materializeSourceJob.Accept(visitor);
		}

		/// <summary>
		/// Taken live from the inner job, so it is only meaningful once that job has run.
		/// </summary>
		public Exception Exception => materializeSourceJob.Exception;
	}
}
