/*
 * After processing, refreshes the published model's warehouse info, stamps its last processed
 * time, saves it, and updates the breaching process count. All of this runs inside a
 * SystemUserContext. The steps run in sequence. The first exception skips the rest, is logged as a
 * warning and sets IsInError. ErrorBehavior is Continue, so the rest of the job tree proceeds.
 */
using ObmeDor.UI.DataLimits;
namespace ObmeDor.UI.Processing
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using Serilog;
    using GarmeFen.Core.Licensing;
    using GarmeFen.Core.Persistence;
    using GarmeFen.Core.Resources;
    using GarmeFen.Core.Security;
    using ObmeDor.Core.DomainModel.Pipelines.Jobs;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.Core.Warehouse;
    using ObmeDor.UI.Resources;
    using Pelvazo.Time;

    public class UpdatePublishedModelMetadataJob :  Job
    {
        private readonly IPublishedModelResourceProvider _publishedModelResourceProvider;
        private readonly IResourceRepository _resourceRepository;
        private readonly IClock _clock;
        private readonly IWarehouseStorageLimitEnforcer _allModelsLimitInfoManager;
        private readonly IPublishedModelWarehouseInfoUpdater _publishedModelWarehouseInfoUpdater;

        public UpdatePublishedModelMetadataJob(
            IPublishedModelResourceProvider publishedModelResourceProvider,
            IResourceRepository resourceRepository,
            IClock clock,
            IWarehouseStorageLimitEnforcer allModelsLimitInfoManager,
            IPublishedModelWarehouseInfoUpdater publishedModelWarehouseInfoUpdater)
        {
            _publishedModelResourceProvider = publishedModelResourceProvider;
            _resourceRepository = resourceRepository;
            _clock = clock;
            _allModelsLimitInfoManager = allModelsLimitInfoManager;
            _publishedModelWarehouseInfoUpdater = publishedModelWarehouseInfoUpdater;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            var stopwatch = Stopwatch.StartNew();
            logger.Debug("Updating published model metadata");
            try
            {
                // The context is disposed when the block exits, including when an exception leaves
                // it, before the catch runs.
                using (new SystemUserContext())
                {
                    _publishedModelWarehouseInfoUpdater.UpdateWarehouseInfo(logger, cancellationToken);

                    // LastProcessed takes the clock's UtcNow only after the warehouse info update
                    // has succeeded. If that update throws, the stored time is left unchanged.
                    PublishedModelResource publishedModelResource = _publishedModelResourceProvider.GetPublishedModelResource();
                    publishedModelResource.LastProcessed = _clock.UtcNow;
                    // The save passes ResourceRevision.NoRevision rather than a revision read
                    // earlier.
                    _resourceRepository.SystemSave(publishedModelResource, ResourceRevision.NoRevision);

                    // This runs after the save, so the count is not updated when the save fails.
                    _allModelsLimitInfoManager.UpdateBreachingProcessCount(logger);
                }
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "An error occurred whilst updating published model metadata");
                _isInError = true;
            }

            // The timing line is written whether or not an exception was caught.
            logger.Debug("Published model metadata updated in {ElapsedTime}", stopwatch.Elapsed);
        }

        private bool _isInError;
        protected override bool IsInError => _isInError;
    }
}
