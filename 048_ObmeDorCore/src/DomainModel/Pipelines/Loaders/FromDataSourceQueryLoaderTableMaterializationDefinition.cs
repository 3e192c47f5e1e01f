/*
 * Supplies the staging-table materialization with what it needs for a pipeline whose loader runs a
 * query on a data source: settings summary, staging table id, schemas, stream transform, rows and
 * incremental-table bookkeeping. Rows come from the loader query executor, fed with the parameters
 * resolved for the pipeline. The three deletes members throw NotSupportedException, so callers
 * must consult CanCaptureSourceDeletes before using them. Rename and record calls all key on the
 * pipeline id paired with the id derived from the query loader.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.Filter;
using ObmeDor.DataSource.Schema;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// What loading a query loader's staging table needs (written from FromDataSourceQuerySourceJobsFactory's call and
    /// the materializers that read ISourceTableMaterializationDefinition; no file was in the tree). The rows are the
    /// loader's query run on its data source with the pipeline's parameters, through the query loader's stream
    /// transforms. A query has no deletes to read and no timestamp to track, so the plan resolver never asks for a
    /// deletes load (CanCaptureSourceDeletes is false). Its incremental tables are recorded under the query loader's data supplier id, as its
    /// published staging tables are.
    /// </summary>
    public class FromDataSourceQueryLoaderTableMaterializationDefinition : ISourceTableMaterializationDefinition
    {
        /// <summary>
        /// The only model input here; the loader, id, schemas and parameters are all read from this
        /// pipeline.
        /// </summary>
        private readonly IPipeline<IFromDataSourceQueryLoader> _pipeline;
        private readonly IFromDataSourceQueryLoaderStreamTransformFactory _streamTransformFactory;
        private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;
        private readonly IPipelineParametersProvider _pipelineParametersProvider;
        private readonly ILoaderQueryExecutor _loaderQueryExecutor;
        private readonly IFromDataSourceQuerySettingSummaryProvider _settingSummaryProvider;
        private readonly FromDataSourceQueryLoaderStagingTableIdProvider _stagingTableIdProvider;
        private readonly IPublishedStagingIncrementalTablesRepositoryFactory _incrementalTablesRepositoryFactory;

        public FromDataSourceQueryLoaderTableMaterializationDefinition(IPipeline<IFromDataSourceQueryLoader> pipeline,
            IFromDataSourceQueryLoaderStreamTransformFactory streamTransformFactory,
            IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
            IPipelineParametersProvider pipelineParametersProvider, ILoaderQueryExecutor loaderQueryExecutor,
            IFromDataSourceQuerySettingSummaryProvider settingSummaryProvider,
            FromDataSourceQueryLoaderStagingTableIdProvider stagingTableIdProvider,
            IPublishedStagingIncrementalTablesRepositoryFactory incrementalTablesRepositoryFactory)
        {
            _pipeline = pipeline;
            _streamTransformFactory = streamTransformFactory;
            _initialStreamTransform = initialStreamTransform;
            _pipelineParametersProvider = pipelineParametersProvider;
            _loaderQueryExecutor = loaderQueryExecutor;
            _settingSummaryProvider = settingSummaryProvider;
            _stagingTableIdProvider = stagingTableIdProvider;
            _incrementalTablesRepositoryFactory = incrementalTablesRepositoryFactory;
        }

        /// <summary>
        /// Summarized from the pipeline alone, with CancellationToken.None.
        /// </summary>
        public IStagingTableMaterializationSettingSummary StagingTableSettingSummary =>
            _settingSummaryProvider.SummarizeLoaderSettings(_pipeline, CancellationToken.None);

        /// <summary>
        /// The id depends only on the pipeline, whereas the table-loader definition also takes a
        /// data supplier.
        /// </summary>
        public ISourceMaterializedTableId StagingTableId => _stagingTableIdProvider.GetStagingTableId(_pipeline);

        /// <summary>
        /// Uses the loader's own source table schema; a new schemas object and stream schema
        /// transform are built on each access.
        /// </summary>
        public ISourceTableMaterializationSchemas Schemas => new SourceTableMaterializationSchemas(_pipeline.Loader.SourceTableSchema,
            _pipeline.Loader.StagingSchema, _pipeline.Loader, _initialStreamTransform,
            _streamTransformFactory.CreateStreamSchemaTransform(_pipeline.Loader));

        /// <summary>
        /// Reading Schemas here rebuilds the schemas object to get its source schema.
        /// </summary>
        public IStreamProcessTransform StreamProcessTransform(ILogger logger) =>
            _streamTransformFactory.CreateStreamProcessTransform(_pipeline.Loader, Schemas.SourceSchema, logger);

        /// <summary>
        /// Always false, with no check of the data source, so a caller that checks this first never
        /// reaches the throwing deletes members.
        /// </summary>
        public Task<bool> CanCaptureSourceDeletes(CancellationToken cancellationToken) => Task.FromResult(false);

        /// <summary>
        /// Always None, whatever the loader or data source.
        /// </summary>
        public Task<TimestampTrackingType> GetTimestampTrackingType(CancellationToken cancellationToken) =>
            Task.FromResult(TimestampTrackingType.None);

        /// <summary>
        /// Throws on every call, as StreamProcessTransformDeletes and GetDeletes do.
        /// </summary>
        public IPipelineTableSchema StreamGenerateSchemaForDeletes(IReadOnlyList<SourceSchemaColumn> sourceColumns) =>
            throw new NotSupportedException("A query loader has no source deletes.");

        public IStreamProcessTransform StreamProcessTransformDeletes(ILogger logger) =>
            throw new NotSupportedException("A query loader has no source deletes.");

        /// <summary>
        /// The query returns its own columns, so the requested columns aren't passed on; the filter is.
        /// </summary>
        public IEnumerable<IDataRow> GetData(IReadOnlyList<IRowRequestColumn> columns, ClauseGroup<IClause> filter,
            ILogger logger, CancellationToken cancellationToken) =>
            _loaderQueryExecutor.GetData(_pipeline.Loader, filter, null, _pipelineParametersProvider.ParametersFor(_pipeline),
                logger, cancellationToken);

        /// <summary>
        /// Throws whatever start and columns are given.
        /// </summary>
        public IEnumerable<IDataRow> GetDeletes(WarehouseTimeStamp start, IReadOnlyList<IRowRequestColumn> columns,
            ILogger logger, CancellationToken cancellationToken) =>
            throw new NotSupportedException("A query loader has no source deletes.");

        /// <summary>
        /// Builds a new rename worker and repository on the passed executor for each call.
        /// </summary>
        public void RenameIncrementalLoadTableIfRequired(SourceIncrementalLoadTempTable incrementalLoadTable,
            IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken) =>
            new PublishedTableRenameWorker(commandExecutor).RenamePublishedTableIfRequired(PipelineDataSupplierId,
                incrementalLoadTable, _incrementalTablesRepositoryFactory.Create(commandExecutor), logger, cancellationToken);

        public void RecordIncrementalLoadTable(SourceIncrementalLoadTempTable incrementalLoadTable,
            IWarehouseCommandExecutor commandExecutor) =>
            _incrementalTablesRepositoryFactory.Create(commandExecutor).SetIncrementalLoadTableId(PipelineDataSupplierId, incrementalLoadTable);

        public void RenameIncrementalDeletesTableIfRequired(SourceDeletesTempTable deletesTable,
            IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken) =>
            new PublishedTableRenameWorker(commandExecutor).RenamePublishedTableIfRequired(PipelineDataSupplierId,
                deletesTable, _incrementalTablesRepositoryFactory.Create(commandExecutor), logger, cancellationToken);

        public void RecordIncrementalDeletesTable(SourceDeletesTempTable deletesTable,
            IWarehouseCommandExecutor commandExecutor) =>
            _incrementalTablesRepositoryFactory.Create(commandExecutor).SetIncrementalDeletesTableId(PipelineDataSupplierId, deletesTable);

        /// <summary>
        /// Built anew on each access from the pipeline id and the id derived from the query loader,
        /// not from any data supplier.
        /// </summary>
        private PipelineDataSupplierId PipelineDataSupplierId => new(_pipeline.Id, DataSupplierId.FromDataSourceQueryLoader(_pipeline.Loader));
    }
}
