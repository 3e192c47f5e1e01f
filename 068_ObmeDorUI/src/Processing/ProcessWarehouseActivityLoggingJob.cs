/*
 * Adds activity logging around an IProcessWarehouseJob. The base class is given the inner job, the
 * activity and the logger factory, and both list properties return the inner job's collections.
 */
using System.Collections.Generic;

using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ActivityLogging;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Processing
{
	public class ProcessWarehouseActivityLoggingJob : ActivityLoggingJob, IProcessWarehouseJob
	{
		private readonly IProcessWarehouseJob processWarehouseJob;

		public ProcessWarehouseActivityLoggingJob(IProcessWarehouseJob processWarehouseJob, JobActivity activity, IModellerTimedActivityLoggerFactory loggerFactory)
			: base(processWarehouseJob, activity, loggerFactory)
		{
			this.processWarehouseJob = processWarehouseJob;
		}

		/// <summary>
		/// Returns the inner job's groups directly, so neither the groups nor the jobs inside them
		/// gain activity logging from this wrapper.
		/// </summary>
		public IReadOnlyList<ProcessPipelineJobGroup> ProcessPipelineJobGroups => processWarehouseJob.ProcessPipelineJobGroups;

		public IReadOnlyList<IProcessScriptJob<IDataScript>> ProcessScriptJobs => processWarehouseJob.ProcessScriptJobs;
	}
}
