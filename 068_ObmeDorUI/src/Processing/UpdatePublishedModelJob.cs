/*
 * Republishes a model. The factory takes a snapshot of the model resources when it creates the
 * job, and the job later publishes that snapshot. When it runs, the job deletes any previously
 * published model, publishes the snapshot, then re-saves each calculation resource. All of these
 * steps run inside a system user context. The job fails on error, and the factory is created anew
 * for each dependency that needs it.
 */
using System.Diagnostics;
using System.Threading;

using Autofac.AttributeExtensions;

using Serilog;

using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing
{
	[InstancePerDependency]
	public class UpdatePublishedModelJobFactory
	{
		private readonly IModelResourcesPublisher modelResourcesPublisher;
		private readonly IModelResourcesSnapshotter modelResourcesSnapshotter;
		private readonly IUserResourceService resourceService;
		private readonly IResourceRepository resourceRepository;
		private readonly IPublishedModelResourceProvider publishedModelResourceProvider;
		private readonly IModelSubResourcePropertiesProvider subResourcePropertiesProvider;

		public UpdatePublishedModelJobFactory(
			IModelResourcesPublisher modelResourcesPublisher,
			IModelResourcesSnapshotter modelResourcesSnapshotter,
			IUserResourceService resourceService,
			IResourceRepository resourceRepository,
			IPublishedModelResourceProvider publishedModelResourceProvider,
			IModelSubResourcePropertiesProvider subResourcePropertiesProvider
		)
		{
			this.modelResourcesPublisher = modelResourcesPublisher;
			this.modelResourcesSnapshotter = modelResourcesSnapshotter;
			this.resourceService = resourceService;
			this.resourceRepository = resourceRepository;
			this.publishedModelResourceProvider = publishedModelResourceProvider;
			this.subResourcePropertiesProvider = subResourcePropertiesProvider;
		}

		/// <summary>
		/// The snapshot is taken here, not when the job runs, so model changes made between
		/// creating and running the job are not published.
		/// </summary>
		public UpdatePublishedModelJob CreateJob()
		{
			return new UpdatePublishedModelJob(
				modelResourcesPublisher,
				resourceService,
				resourceRepository,
				publishedModelResourceProvider,
				subResourcePropertiesProvider,
				modelResourcesSnapshotter.CreateSnapshot()
			);
		}
	}

	/// <summary>
	/// Excluded from automatic registration because the snapshot is a constructor argument that
	/// only the factory supplies.
	/// </summary>
	[NoAutomaticRegistration]
	public class UpdatePublishedModelJob : Job
	{
		private readonly IModelResourcesPublisher modelResourcesPublisher;
		private readonly IUserResourceService resourceService;
		private readonly IResourceRepository resourceRepository;
		private readonly IPublishedModelResourceProvider publishedModelResourceProvider;
		private readonly IModelSubResourcePropertiesProvider subResourcePropertiesProvider;
		/// <summary>
		/// Snapshot published by this job; it is fixed when the job is created.
		/// </summary>
		private readonly ModelResources modelResources;

		public UpdatePublishedModelJob(
			IModelResourcesPublisher modelResourcesPublisher,
			IUserResourceService resourceService,
			IResourceRepository resourceRepository,
			IPublishedModelResourceProvider publishedModelResourceProvider,
			IModelSubResourcePropertiesProvider subResourcePropertiesProvider,
			ModelResources modelResources
		)
		{
			this.modelResourcesPublisher = modelResourcesPublisher;
			this.resourceService = resourceService;
			this.resourceRepository = resourceRepository;
			this.subResourcePropertiesProvider = subResourcePropertiesProvider;
			this.publishedModelResourceProvider = publishedModelResourceProvider;
			this.modelResources = modelResources;
		}

		/// <summary>
		/// Always Fail, regardless of license or grace state.
		/// </summary>
		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

		protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
		{
			// Covers the delete and the publish only; the elapsed time is logged before the
			// calculations are updated.
			var stopwatch = Stopwatch.StartNew();
			logger.Debug("Updating Published Model");

			// The system user scope is disposed at the end of the block, so the delete, the
			// publish and the calculation saves all run inside it.
			using (new SystemUserContext())
			{
				var existingPublishedModelResource = publishedModelResourceProvider.GetPublishedModelResource();
				// Null means no published model exists yet, so the first publish has nothing to
				// delete.
				if (existingPublishedModelResource != null)
				{
					logger.Debug("Deleting previously published model");
					// The old published model is deleted before the new one is published, so at
					// most one published resource lies beneath the model. This keeps the
					// single-match lookup in FindPublishedModelResource from finding two.
					resourceRepository.Delete(existingPublishedModelResource);
				}

				modelResourcesPublisher.Publish(modelResources, logger);
				logger.Debug("Published Model Updated in {ElapsedTime}", stopwatch.Elapsed);
				// Runs after the publish, so the saves happen once the new published model exists.
				UpdateCalculations(logger);
			}
		}

		private void UpdateCalculations(ILogger logger)
		{
			logger.Debug("Updating reporting calculation connections");

			// Each calculation is fetched for write and saved back through the system save path.
			// No property is changed in this code, so any connection update has to come from the
			// save itself.
			foreach (var calc in subResourcePropertiesProvider.Calculations)
			{
				var resource = resourceService.GetForWrite<Resource>(calc.Id);
				resourceRepository.SystemSave(resource);
			}
		}
	}
}
