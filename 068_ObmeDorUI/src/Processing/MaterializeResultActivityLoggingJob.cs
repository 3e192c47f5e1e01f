/*
 * Wraps an IMaterializeResultJob so that its run is activity-logged. The base class receives the
 * inner job together with the activity and logger factory, and every interface member here
 * forwards to the inner job.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.ActivityLogging;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Processing
{
	public class MaterializeResultActivityLoggingJob : ActivityLoggingJob, IMaterializeResultJob
	{
		/// <summary>
		/// Typed reference to the inner job, needed for the forwarding members because the base
		/// class only exposes the general job type.
		/// </summary>
		private readonly IMaterializeResultJob materializeResultJob;

		public MaterializeResultActivityLoggingJob(IMaterializeResultJob materializeResultJob, JobActivity activity, IModellerTimedActivityLoggerFactory loggerFactory)
			: base(materializeResultJob, activity, loggerFactory)
		{
			this.materializeResultJob = materializeResultJob;
		}

		public IPipeline Pipeline => materializeResultJob.Pipeline;

		/// <summary>
		/// Read from the inner job on each access, so it reflects that job's state after it has
		/// run.
		/// </summary>
		public WarehouseException WarehouseException => materializeResultJob.WarehouseException;

		public MaterializeResultInfo MaterializeInfo => materializeResultJob.MaterializeInfo;
	}
}
