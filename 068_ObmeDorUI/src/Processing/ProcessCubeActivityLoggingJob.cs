/*
 * Adds activity logging around an IProcessCubeJob. The base class is handed the inner job, the
 * activity and the logger factory, and each interface member here simply forwards to the inner
 * job.
 */
using System;

using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ActivityLogging;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.Processing
{
	public class ProcessCubeActivityLoggingJob : ActivityLoggingJob, IProcessCubeJob
	{
		private readonly IProcessCubeJob processCubeJob;

		public ProcessCubeActivityLoggingJob(IProcessCubeJob processCubeJob, JobActivity activity, IModellerTimedActivityLoggerFactory loggerFactory)
			: base(processCubeJob, activity, loggerFactory)
		{
			this.processCubeJob = processCubeJob;
		}

		/// <summary>
		/// Answers with the inner job's current result, so this wrapper does not cache or alter it.
		/// </summary>
		public bool IsProcessingCube() => processCubeJob.IsProcessingCube();

		/// <summary>
		/// Forwarded, so callers reading cube messages reach the inner job's provider rather than
		/// one owned by the wrapper.
		/// </summary>
		public ICubeMessageProvider CubeMessageProvider => processCubeJob.CubeMessageProvider;

		public Exception Exception => processCubeJob.Exception;

		public StorageEngine StorageEngine => processCubeJob.StorageEngine;
	}
}
