/*
 * Builds the job tree for processing a model and publishing it in one run. The injected jobs are
 * stored in the constructor. CreateChildren builds the validating publish-and-process job, the
 * published model update job and the on-demand refresh analysis job from factories.
 * BootstrappedChildren then lists all children in execution order. The factory-built properties
 * stay null until CreateChildren has run, so anything that enumerates BootstrappedChildren before
 * then gets null entries.
 */
namespace ObmeDor.UI.Processing
{
    using System.Collections.Generic;
    using Serilog;
    using ObmeDor.Core;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Jobs;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.UI.Processing.OnDemandRefresh;
    using ObmeDor.UI.Resources;

    /// <summary>
    /// Matched against ProcessModelResourceJob by ProcessModelJobExtensions.Match, which selects a
    /// branch by this concrete type.
    /// </summary>
    public class ProcessAndPublishModelResourceJob : BootstrappingJob, IProcessModelResourceJob
    {
        private readonly UpdatePublishedModelMetadataJob _updatePublishedModelMetadataJob;
        private readonly ICancelRunningQueriesJob _cancelRunningQueriesJob;
        private readonly UpdatePublishedModelJobFactory _updatePublishedModelJobFactory;
        private readonly IPublishAndProcessJobFactory _publishAndProcessJobFactory;
        private readonly IUpdateOnDemandRefreshAnalysisInfoJobFactory _updateOnDemandRefreshAnalysisInfoJobFactory;

        public ProcessAndPublishModelResourceJob(
            UpdatePublishedModelMetadataJob updatePublishedModelMetadataJob,
            CheckDataSourceLicenseJob checkDataSourceLicenseJob,
            CheckCubeNeedsRepublishingJob checkCubeNeedsRepublishingJob,
            ICancelRunningQueriesJob cancelRunningQueriesJob,
            UpdatePublishedModelJobFactory updatePublishedModelJobFactory,
            IPublishAndProcessJobFactory publishAndProcessJobFactory,
            IUpdateOnDemandRefreshAnalysisInfoJobFactory updateOnDemandRefreshAnalysisInfoJobFactory,
            PostProcessCleanupJob postProcessCleanupJob,
            IDesignModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            _updatePublishedModelMetadataJob = updatePublishedModelMetadataJob;
            _cancelRunningQueriesJob = cancelRunningQueriesJob;
            _updatePublishedModelJobFactory = updatePublishedModelJobFactory;
            _publishAndProcessJobFactory = publishAndProcessJobFactory;
            _updateOnDemandRefreshAnalysisInfoJobFactory = updateOnDemandRefreshAnalysisInfoJobFactory;
            CheckDataSourceLicenseJob = checkDataSourceLicenseJob;
            CheckCubeNeedsRepublishingJob = checkCubeNeedsRepublishingJob;
            PostProcessCleanupJob = postProcessCleanupJob;
            ModelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            OptimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <summary>
        /// Each call replaces the three factory-built children with new instances from the
        /// factories.
        /// </summary>
        protected override void CreateChildren(ILogger logger)
        {
            ValidatingPublishAndProcessJob = _publishAndProcessJobFactory.CreateJob();
            UpdatePublishedModelJob = _updatePublishedModelJobFactory.CreateJob();
            UpdateRealTimeAnalysisInfoJob = _updateOnDemandRefreshAnalysisInfoJobFactory.CreateJob();
        }

        public UpdatePublishedModelJob UpdatePublishedModelJob { get; private set; }

        private IUpdateOnDemandRefreshAnalysisInfoJob UpdateRealTimeAnalysisInfoJob { get; set; }
        public IValidatingPublishAndProcessJob ValidatingPublishAndProcessJob { get; private set; }

        public CheckDataSourceLicenseJob CheckDataSourceLicenseJob { get; }

        public CheckCubeNeedsRepublishingJob CheckCubeNeedsRepublishingJob { get; }

        public PostProcessCleanupJob PostProcessCleanupJob { get; }

        public IDesignModelSubResourcePropertiesProvider ModelSubResourcePropertiesProvider { get; }

        public IOptimizeForWarehouseReportingProvider OptimizeForWarehouseReportingProvider { get; }

        /// <summary>
        /// The iterator is lazy, so the switch is read each time the sequence is enumerated, not
        /// when the job is built. The order matters. The republish and licence checks come before
        /// the validating publish-and-process job. The published model is updated before its
        /// metadata. Cleanup comes last.
        /// </summary>
        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                // When the switch is off, the sequence starts at the republish check and has one
                // child fewer. It then yields seven children instead of eight.
                if (ModellerCoreSwitch.CancelWarehouseQueriesWhenProcessing.Enabled)
                {
                    yield return _cancelRunningQueriesJob;
                }
                yield return CheckCubeNeedsRepublishingJob;

                yield return CheckDataSourceLicenseJob;

                yield return ValidatingPublishAndProcessJob;

                yield return UpdatePublishedModelJob;

                yield return _updatePublishedModelMetadataJob;

                // This private property holds the job built by the on-demand refresh analysis
                // factory.
                yield return UpdateRealTimeAnalysisInfoJob;

                yield return PostProcessCleanupJob;
            }
        }
    }
}
