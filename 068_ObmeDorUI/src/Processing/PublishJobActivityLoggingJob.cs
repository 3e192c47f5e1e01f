/*
 * Adds activity logging around an IPublishJob. The base class receives the inner publish job, the
 * activity and the logger factory, and every interface member here forwards to the inner job. The
 * stage jobs and flags are therefore exactly the inner job's. This wrapper adds no logging of its
 * own around the individual stages.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Processing
{
	public class PublishJobActivityLoggingJob : ActivityLoggingJob, IPublishJob
	{
		/// <summary>
		/// Typed reference used only for forwarding, because the base class does not expose the
		/// IPublishJob members.
		/// </summary>
		private readonly IPublishJob publishJob;

		public PublishJobActivityLoggingJob(IPublishJob publishJob, JobActivity activity, IModellerTimedActivityLoggerFactory loggerFactory)
			: base(publishJob, activity, loggerFactory)
		{
			this.publishJob = publishJob;
		}

		/// <summary>
		/// Returns the inner job's own stage job, not a logging wrapper, so any activity logging
		/// for that stage has to be added elsewhere.
		/// </summary>
		public ICleanupWarehouseJob CleanupWarehouseJob => publishJob.CleanupWarehouseJob;

		public IInitializeWarehouseTimestampJob InitializeWarehouseTimestampJob => publishJob.InitializeWarehouseTimestampJob;

		public PublishPipelinesJob PublishPipelinesJob => publishJob.PublishPipelinesJob;

		public RestrictModelRolesJob RestrictModelRolesJob => publishJob.RestrictModelRolesJob;

		/// <summary>
		/// The pre and post structure script jobs are two separate inner stages, and each is
		/// forwarded on its own.
		/// </summary>
		public IParallelStructureScriptsJob PreStructureScriptsJob => publishJob.PreStructureScriptsJob;

		public IParallelStructureScriptsJob PostStructureScriptsJob => publishJob.PostStructureScriptsJob;

		public PublishModelRolesJob PublishModelRolesJob => publishJob.PublishModelRolesJob;

		public RestrictODataSqlUserJob RestrictODataSqlUserJob => publishJob.RestrictODataSqlUserJob;

		public PublishODataSqlUserJob PublishODataSqlUserJob => publishJob.PublishODataSqlUserJob;

		public PublishODataModelRolesJob PublishODataModelRolesJob => publishJob.PublishODataModelRolesJob;

		public IPublishODataSchemaJob PublishODataSchemaJob => publishJob.PublishODataSchemaJob;

		public IMaterializePipelineRelationshipsJob MaterializeRelationshipsJob => publishJob.MaterializeRelationshipsJob;

		/// <summary>
		/// Both flags are read from the inner job on each access, so they follow any value it holds
		/// at that moment.
		/// </summary>
		public bool ODataEnabled => publishJob.ODataEnabled;

		public bool OptimizeForWarehouseReporting => publishJob.OptimizeForWarehouseReporting;
	}
}
