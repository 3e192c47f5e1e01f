/*
 * Builds the materialization job for a pipeline whose loader is IFromDataSourceQueryLoader. The
 * constructor only stores fifteen collaborators. CreateMaterializeJobs combines them on each call
 * into two parts. The first is a table materialization definition, which gets the query-side
 * collaborators: stream transforms, parameter provider, query executor, setting summary,
 * staging-table id provider and published incremental tables factory. The second is a
 * RepositoryUpdatingDataSourceMaterializer, which gets the repository and warehouse-context
 * collaborators. Both parts go to a MaterializeFromDataSourceQueryLoaderSourceJob together with
 * the load plan resolver and the parameter resolver factory.
 */
using Pelvazo.Collections;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDataSourceQuerySourceJobsFactory
    {
        private readonly IFromDataSourceQueryLoaderStreamTransformFactory _streamTransformFactory;

        private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;

        private readonly IPipelineParametersProvider _pipelineParametersProvider;

        private readonly ILoaderQueryExecutor _loaderQueryExecutor;

        private readonly IFromDataSourceQuerySettingSummaryProvider _settingSummaryProvider;

        /// <summary>
        /// Used twice in each call: it is passed to the repository-updating materializer, and its
        /// CommandExecutor is given to the table repository factory. Both therefore work through
        /// the same context.
        /// </summary>
        private readonly IWarehouseOperationContext _warehouseOperationContext;

        private readonly IHasProcessTimestamp _hasProcessTimestamp;

        private readonly ISourceLoadRepositoryFactory _sourceLoadRepositoryFactory;

        /// <summary>
        /// A concrete class rather than an interface. It is asked per pipeline for its
        /// repositories, and only the staging table repository is kept from the result.
        /// </summary>
        private readonly TableRepositoryFactory _tableRepositoryFactory;
        
        private readonly IDataSourceParameterResolverFactory _dataSourceParameterResolverFactory;

        private readonly IStagingPreviewTablesRepositoryFactory _stagingPreviewTablesRepositoryFactory;
        
        private readonly IDataSourceMaterializer _dataSourceMaterializer;

        private readonly FromDataSourceQueryLoaderStagingTableIdProvider _stagingTableIdProvider;

        private readonly IPublishedStagingIncrementalTablesRepositoryFactory _publishedStagingIncrementalTablesRepositoryFactory;
        
        private readonly ISourceLoadPlanResolver _sourceLoadPlanResolver;

        public FromDataSourceQuerySourceJobsFactory(
            IFromDataSourceQueryLoaderStreamTransformFactory streamTransformFactory,
            IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
            IPipelineParametersProvider pipelineParametersProvider,
            ILoaderQueryExecutor loaderQueryExecutor,
            IFromDataSourceQuerySettingSummaryProvider settingSummaryProvider,
            IWarehouseOperationContext warehouseOperationContext,
            IHasProcessTimestamp hasProcessTimestamp,
            ISourceLoadRepositoryFactory sourceLoadRepositoryFactory,
            TableRepositoryFactory tableRepositoryFactory,
            IDataSourceParameterResolverFactory dataSourceParameterResolverFactory,
            IStagingPreviewTablesRepositoryFactory stagingPreviewTablesRepositoryFactory,
            IDataSourceMaterializer dataSourceMaterializer,
            FromDataSourceQueryLoaderStagingTableIdProvider stagingTableIdProvider,
            IPublishedStagingIncrementalTablesRepositoryFactory publishedStagingIncrementalTablesRepositoryFactory, 
            ISourceLoadPlanResolver sourceLoadPlanResolver)
        {
            _streamTransformFactory = streamTransformFactory;
            _initialStreamTransform = initialStreamTransform;
            _pipelineParametersProvider = pipelineParametersProvider;
            _loaderQueryExecutor = loaderQueryExecutor;
            _settingSummaryProvider = settingSummaryProvider;
            _warehouseOperationContext = warehouseOperationContext;
            _hasProcessTimestamp = hasProcessTimestamp;
            _sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
            _tableRepositoryFactory = tableRepositoryFactory;
            _dataSourceParameterResolverFactory = dataSourceParameterResolverFactory;
            _stagingPreviewTablesRepositoryFactory = stagingPreviewTablesRepositoryFactory;
            _dataSourceMaterializer = dataSourceMaterializer;
            _stagingTableIdProvider = stagingTableIdProvider;
            _publishedStagingIncrementalTablesRepositoryFactory = publishedStagingIncrementalTablesRepositoryFactory;
            _sourceLoadPlanResolver = sourceLoadPlanResolver;
        }

        /// <summary>
        /// Unlike the data-entry and date factories, this one takes both ModelProcessOptions and
        /// ProcessOptions per call and forwards both to the job.
        /// </summary>
        public IEnumerable<IMaterializeSourceJob> CreateMaterializeJobs(
            IPipeline<IFromDataSourceQueryLoader> pipeline,
            ModelProcessOptions modelProcessOptions,
            ProcessOptions processOptions)
        {
            // The definition receives the pipeline and every query-side collaborator, so it is
            // built fresh for each call rather than shared between pipelines.
            var materializationDefinition = new FromDataSourceQueryLoaderTableMaterializationDefinition(
                pipeline, _streamTransformFactory, _initialStreamTransform, _pipelineParametersProvider,
                _loaderQueryExecutor, _settingSummaryProvider, _stagingTableIdProvider, _publishedStagingIncrementalTablesRepositoryFactory);

            // Wraps the injected IDataSourceMaterializer with the preview-table, source-load and
            // staging-table repositories and the process timestamp. The staging repository comes
            // from this pipeline and the context's command executor, so the wrapper is specific to
            // one pipeline.
            var dataSourceMaterializer = new RepositoryUpdatingDataSourceMaterializer(
                _dataSourceMaterializer,
                _stagingPreviewTablesRepositoryFactory,
                _warehouseOperationContext,
                _sourceLoadRepositoryFactory,
                _tableRepositoryFactory.Create(pipeline, _warehouseOperationContext.CommandExecutor).StagingTableRepository,
                _hasProcessTimestamp);
            
            // The job receives the data-source parameter resolver factory directly rather than
            // through the definition. The single job is returned via ToEnumerable to match the
            // IEnumerable return type.
            return new MaterializeFromDataSourceQueryLoaderSourceJob(
                    pipeline, materializationDefinition,
                    _sourceLoadPlanResolver, modelProcessOptions, processOptions,
                    dataSourceMaterializer, _dataSourceParameterResolverFactory)
                .ToEnumerable();
        }
    }
}
