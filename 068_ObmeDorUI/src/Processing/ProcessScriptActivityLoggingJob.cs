using System.Collections.Generic;

using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ActivityLogging;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Processing
{
	/// <summary>
	/// Adds activity logging around a script job of any script type T. The base class receives the
	/// inner job, the activity and the logger factory, and the two interface members here return
	/// the inner job's values.
	/// </summary>
	public class ProcessScriptActivityLoggingJob<T> : ActivityLoggingJob, IProcessScriptJob<T> where T : IProcessScript
	{
		private readonly IProcessScriptJob<T> processScriptJob;

		public ProcessScriptActivityLoggingJob(IProcessScriptJob<T> processScriptJob, JobActivity activity, IModellerTimedActivityLoggerFactory loggerFactory)
			: base(processScriptJob, activity, loggerFactory)
		{
			this.processScriptJob = processScriptJob;
		}

		/// <summary>
		/// Exposes the inner job's statement jobs as they are, so they are not wrapped in activity
		/// logging here.
		/// </summary>
		public IReadOnlyList<IProcessScriptStatementJob> ProcessScriptStatementJobs => processScriptJob.ProcessScriptStatementJobs;

		public T ProcessScript => processScriptJob.ProcessScript;
	}
}
