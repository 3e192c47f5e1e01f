/*
 * Builds the job tree for processing an already published model without publishing it. Unlike the
 * process-and-publish job, it adds a check of the published model for changes and has no step that
 * updates the published model. Before the children run, PerformActionAsync logs the creation time
 * of the published model resource. That time is read lazily, once per job instance.
 */
namespace ObmeDor.UI.Processing
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Serilog;
    using ObmeDor.Core;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Jobs;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.UI.Resources;

    public class ProcessModelResourceJob : BootstrappingJob, IProcessModelResourceJob
    {
        private readonly IPublishedModelResourceProvider _publishedModelResourceProvider;
        private readonly CheckPublishedModelForChangesJob _checkPublishedModelForChangesJob;
        private readonly IPublishAndProcessJobFactory _publishAndProcessJobFactory;
        private readonly ICancelRunningQueriesJob _cancelRunningQueriesJob;
        private readonly Lazy<DateTime> _lastPublishedTime;

        public ProcessModelResourceJob(
            IPublishedModelResourceProvider publishedModelResourceProvider,
            UpdatePublishedModelMetadataJob updatePublishedModelMetadataJob,
            IPublishAndProcessJobFactory publishAndProcessJobFactory,
            CheckDataSourceLicenseJob checkDataSourceLicenseJob,
            CheckCubeNeedsRepublishingJob checkCubeNeedsRepublishingJob,
            ICancelRunningQueriesJob cancelRunningQueriesJob,
            CheckPublishedModelForChangesJob checkPublishedModelForChangesJob,
            PostProcessCleanupJob postProcessCleanupJob,
            IDesignModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            _publishedModelResourceProvider = publishedModelResourceProvider;
            _checkPublishedModelForChangesJob = checkPublishedModelForChangesJob;
            PostProcessCleanupJob = postProcessCleanupJob;
            UpdatePublishedModelMetadataJob = updatePublishedModelMetadataJob;
            _publishAndProcessJobFactory = publishAndProcessJobFactory;
            _cancelRunningQueriesJob = cancelRunningQueriesJob;
            CheckDataSourceLicenseJob = checkDataSourceLicenseJob;
            CheckCubeNeedsRepublishingJob = checkCubeNeedsRepublishingJob;

            // Lazy defers the published model lookup until LastPublishedTime is first read, then
            // reuses that value. With the default Lazy mode, an exception thrown by the lookup is
            // cached and rethrown on every later read.
            _lastPublishedTime = new Lazy<DateTime>(GetLastPublishedTime);
            ModelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            OptimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <summary>
        /// Reading LastPublishedTime here triggers the lookup before the base run starts. A failure
        /// in the lookup therefore stops the whole job before any child runs.
        /// </summary>
        protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            logger.Information("Using published model from {PublishedModelTimestamp}", LastPublishedTime);
            return base.PerformActionAsync(logger, cancellationToken);
        }

        public UpdatePublishedModelMetadataJob UpdatePublishedModelMetadataJob { get; }

        public IValidatingPublishAndProcessJob ValidatingPublishAndProcessJob { get; private set; }

        public CheckDataSourceLicenseJob CheckDataSourceLicenseJob { get; }

        public CheckCubeNeedsRepublishingJob CheckCubeNeedsRepublishingJob { get; }

        public PostProcessCleanupJob PostProcessCleanupJob { get; }

        public IDesignModelSubResourcePropertiesProvider? ModelSubResourcePropertiesProvider { get; init; }

        public IOptimizeForWarehouseReportingProvider? OptimizeForWarehouseReportingProvider { get; init; }

        /// <summary>
        /// Only the validating publish-and-process child comes from a factory here. Until this
        /// runs, ValidatingPublishAndProcessJob is null.
        /// </summary>
        protected override void CreateChildren(ILogger logger)
        {
            ValidatingPublishAndProcessJob = _publishAndProcessJobFactory.CreateJob();
        }

        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                // The switch is read on each enumeration. When it is off, the change check is the
                // first child.
                if (ModellerCoreSwitch.CancelWarehouseQueriesWhenProcessing.Enabled)
                {
                    yield return _cancelRunningQueriesJob;
                }

                yield return _checkPublishedModelForChangesJob;

                yield return CheckCubeNeedsRepublishingJob;

                yield return CheckDataSourceLicenseJob;

                yield return ValidatingPublishAndProcessJob;

                yield return UpdatePublishedModelMetadataJob;

                yield return PostProcessCleanupJob;
            }
        }

        public DateTime LastPublishedTime => _lastPublishedTime.Value;

        private DateTime GetLastPublishedTime()
        {
            return _publishedModelResourceProvider.GetPublishedModelResource().Properties.Created;
        }
    }
}
