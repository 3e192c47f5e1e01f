/*
 * Base job that materializes the source of a loader reading from a data source, with subclasses
 * supplying the parameter resolver and load settings. It first asks the plan resolver for a load
 * plan. It then either hands the plan to the materializer, which fills MaterializeInfo and returns
 * an optional skip reason, or stores the resolver's skip reason. SkipReason then drives error
 * reporting: DataSourceOffline, DataSourceTableUnavailable, NumberOfBuilds and WaitTimeOut mark
 * the job in error while reporting Continue. The first two also add a data-source failure context
 * ahead of the base reasons.
 */
using Serilog;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public abstract class MaterializeFromDataSourceLoaderSourceJob :
            MaterializeSourceJob, IMaterializeFromDataSourceLoaderSourceJob
    {
        // Lost constructor (written from FromDataSourceQuerySourceJobsFactory's call of the query job): the data source is
        // the one the job reads (the loader's, or the data supplier's); the materialize info starts empty and is filled in
        // as the load runs.
        protected MaterializeFromDataSourceLoaderSourceJob(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition pipelineDefinition, ISourceLoadPlanResolver sourceLoadPlanResolver,
            ModelProcessOptions modelProcessOptions, ProcessOptions processOptions,
            IRepositoryUpdatingDataSourceMaterializer dataSourceMaterializer, IConfiguredDataSource dataSource)
            : base(pipeline)
        {
            _pipeline = pipeline;
            _pipelineDefinition = pipelineDefinition;
            _sourceLoadPlanResolver = sourceLoadPlanResolver;
            _modelProcessOptions = modelProcessOptions;
            _processOptions = processOptions;
            _dataSourceMaterializer = dataSourceMaterializer;
            DataSource = dataSource;
            MaterializeInfo = new MaterializeSourceInfo();
        }

        /// <summary>
        /// Attaches the data source name as a DataSourceName property to the returned logger.
        /// </summary>
        protected override ILogger GetConfiguredLogger(ILogger logger) =>
            logger.ForContext("DataSourceName", DataSource.Name);

        public IConfiguredDataSource DataSource { get; }
        public MaterializeSourceInfo MaterializeInfo { get; }

        protected sealed override async Task MaterializeLoaderSource(ILogger logger, CancellationToken cancellationToken)
        {
            // SourceLoadSettings is read on each run, at materialization time, and the await does
            // not resume on the captured context.
            var plan = await _sourceLoadPlanResolver.ResolveSourceLoadPlan(SourceLoadSettings(), _pipelineDefinition,
                                                                           _pipeline, DataSource, _processOptions, logger,
                                                                           cancellationToken).ConfigureAwait(false);

            // Either the materializer's result or the resolver's skip reason becomes SkipReason.
            // The cast gives the skip branch the same nullable type as the materializer branch.
            SkipReason = plan.Match(
                loadPlan => _dataSourceMaterializer.Materialize(loadPlan, _pipeline, _pipelineDefinition,
                                                                ParameterResolver(), MaterializeInfo, DataSource,
                                                                _modelProcessOptions, logger, cancellationToken),
                skip => (DataSourceMigrationSkipReason?)skip.SkipReason);
        }

        /// <summary>
        /// A skip for one of the SkippedFromError reasons counts as an error even though no
        /// exception was thrown.
        /// </summary>
        protected override bool IsInError => SkippedFromError || base.IsInError;

        /// <summary>
        /// Those same skips report Continue. Any other skip, or no skip, keeps the base behavior.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => SkippedFromError ? JobErrorBehavior.Continue : base.ErrorBehavior;


        /// <summary>
        /// Any non-null reason counts as skipped, including reasons that are not errors.
        /// </summary>
        public bool WasSkipped => SkipReason is not null;
        public DataSourceMigrationSkipReason? SkipReason { get; private set; }


        protected abstract IParameterResolver ParameterResolver();
        protected abstract DerivedSourceLoadSettings SourceLoadSettings();

        /// <summary>
        /// Other reasons, and null, are not errors. For example, WaitTimeOut makes IsInError true
        /// and ErrorBehavior Continue, yet adds no failure context here.
        /// </summary>
        private bool SkippedFromError => SkipReason is
                DataSourceMigrationSkipReason.DataSourceOffline or
                DataSourceMigrationSkipReason.DataSourceTableUnavailable or
                DataSourceMigrationSkipReason.NumberOfBuilds or
                DataSourceMigrationSkipReason.WaitTimeOut;

        public override IEnumerable<ITaskFailureContext> FailureReasons
        {
            get
            {
                // At most one data-source context is yielded, and only for the offline or
                // table-unavailable reasons.
                if (SkipReason == DataSourceMigrationSkipReason.DataSourceOffline)
                {
                    yield return new DataSourceTestConnectionFailedFailureContext(DataSource.Name);
                }
                else if (SkipReason == DataSourceMigrationSkipReason.DataSourceTableUnavailable)
                {
                    yield return new DataSourceTableUnavailableFailureContext(DataSource.Name);
                }

                // The getter is an iterator, so SkipReason is re-read each time it is enumerated,
                // and the base reasons come last.
                foreach (var context in base.FailureReasons)
                {
                    yield return context;
                }
            }
        }

        private IPipeline<IFromDataSourceLoader> _pipeline;
        private ISourceTableMaterializationDefinition _pipelineDefinition;
        private ISourceLoadPlanResolver _sourceLoadPlanResolver;
        private ModelProcessOptions _modelProcessOptions;
        private ProcessOptions _processOptions;
        private IRepositoryUpdatingDataSourceMaterializer _dataSourceMaterializer;
    }
}
