/*
 * Answers, for one data supplier of a table-loader pipeline, every question the staging-table
 * materialization asks. That covers the settings summary, staging table id, schemas, stream
 * transforms, data and deletes rows, and the recording and renaming of incremental tables. Each
 * member is computed on access from the pipeline's loader, the data supplier and the injected
 * services, and nothing is cached, so Schemas and the transforms are rebuilt per call. The
 * timestamp tracking type follows from the deletes judge, and every incremental-table operation
 * keys on the pair of pipeline id and data supplier id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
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

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// What loading one data supplier's table of a table loader into its staging table needs (written from
/// MaterializeFromDataSourceTableLoaderSourceJob, the materializers that read ISourceTableMaterializationDefinition,
/// and its neighbours DataSupplierSourceTablePreviewDefinition and FromDataSourceQueryLoaderTableMaterializationDefinition;
/// no file was in the tree). Rows and deletes are fetched from the supplier's data source and source table with the
/// loader's setting overrides. Deletes are tracked from the staging table's recorded range (ProcessedAt) where the
/// source can capture them for this table. Incremental tables are recorded under the supplier's id.
/// </summary>
public class DataSupplierSourceTableMaterializationDefinition : ISourceTableMaterializationDefinition
{
    private readonly IReadOnlyModel _model;
    private readonly IPipeline<IFromDataSourceTableLoader> _pipeline;
    private readonly IDataSupplier _dataSupplier;
    private readonly IFromDataSourceTableLoaderStreamTransformFactory _streamTransformFactory;
    private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;
    private readonly IDataSupplierStagingTableIdProvider _stagingTableIdProvider;
    private readonly IDataSupplierMaterializationSettingSummaryProvider _settingSummaryProvider;
    private readonly IDataSupplierParameterResolverFactory _parameterResolverFactory;
    private readonly IDataSourceDataFetcher _dataFetcher;
    private readonly IDataSourceDeletesFetcher _deletesFetcher;
    private readonly ISupportsDataSourceDeletesJudge _supportsDeletesJudge;
    private readonly IPublishedStagingIncrementalTablesRepositoryFactory _incrementalTablesRepositoryFactory;

    public DataSupplierSourceTableMaterializationDefinition(IReadOnlyModel model,
        IPipeline<IFromDataSourceTableLoader> pipeline, IDataSupplier dataSupplier,
        IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory,
        IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
        IDataSupplierStagingTableIdProvider stagingTableIdProvider,
        IDataSupplierMaterializationSettingSummaryProvider settingSummaryProvider,
        IDataSupplierParameterResolverFactory parameterResolverFactory,
        IDataSourceDataFetcher dataFetcher, IDataSourceDeletesFetcher deletesFetcher,
        ISupportsDataSourceDeletesJudge supportsDeletesJudge,
        IPublishedStagingIncrementalTablesRepositoryFactory incrementalTablesRepositoryFactory)
    {
        _model = model;
        _pipeline = pipeline;
        _dataSupplier = dataSupplier;
        _streamTransformFactory = streamTransformFactory;
        _initialStreamTransform = initialStreamTransform;
        _stagingTableIdProvider = stagingTableIdProvider;
        _settingSummaryProvider = settingSummaryProvider;
        _parameterResolverFactory = parameterResolverFactory;
        _dataFetcher = dataFetcher;
        _deletesFetcher = deletesFetcher;
        _supportsDeletesJudge = supportsDeletesJudge;
        _incrementalTablesRepositoryFactory = incrementalTablesRepositoryFactory;
    }

    /// <summary>
    /// Every member reads the loader through this property, so all of them see the pipeline's
    /// current loader.
    /// </summary>
    private IFromDataSourceTableLoader Loader => _pipeline.Loader;

    /// <summary>
    /// The parameter resolver is built from the supplier's virtual form while the summary gets the
    /// concrete supplier; the call passes CancellationToken.None, so it cannot be cancelled.
    /// </summary>
    public IStagingTableMaterializationSettingSummary StagingTableSettingSummary =>
        _settingSummaryProvider.SummarizeSettings(_model, _dataSupplier,
            _parameterResolverFactory.Create(_model, Loader, _dataSupplier.ToVirtualDataSupplier()),
            Loader.DataSourceSettingsOverrides, Loader.FilterSettings, Loader.OverrideSettings,
            Loader.GlobalDateFilterSettings, CancellationToken.None);

    public ISourceMaterializedTableId StagingTableId => _stagingTableIdProvider.GetStagingTableId(_dataSupplier, _pipeline);

    /// <summary>
    /// Looked up in the loader's per-supplier schemas by the supplier's data source and virtual
    /// table, then narrowed to the source table schema.
    /// </summary>
    private ISourceSchema SourceTableSchema =>
        Loader.DataSupplierSourceTablesSchemas.GetSchema(_dataSupplier.DataSource, _dataSupplier.VirtualTable).SourceTableSchema;

    /// <summary>
    /// A new schemas object, with a new stream schema transform, is built on each access.
    /// </summary>
    public ISourceTableMaterializationSchemas Schemas => new SourceTableMaterializationSchemas(SourceTableSchema,
        Loader.StagingSchema, Loader, _initialStreamTransform, _streamTransformFactory.CreateStreamSchemaTransform(Loader));

    /// <summary>
    /// Reading Schemas here rebuilds the whole schemas object just to take its source schema.
    /// </summary>
    public IStreamProcessTransform StreamProcessTransform(ILogger logger) =>
        _streamTransformFactory.CreateStreamProcessTransform(Loader, _dataSupplier, Schemas.SourceSchema, logger);

    public Task<bool> CanCaptureSourceDeletes(CancellationToken cancellationToken) =>
        _supportsDeletesJudge.CanCaptureDeletes(_dataSupplier, Loader, cancellationToken);

    /// <summary>
    /// Awaits the judge: true gives ProcessedAt and false gives None, so a source that cannot
    /// capture deletes is never tracked by timestamp.
    /// </summary>
    public async Task<TimestampTrackingType> GetTimestampTrackingType(CancellationToken cancellationToken) =>
        await CanCaptureSourceDeletes(cancellationToken).ConfigureAwait(false)
            ? TimestampTrackingType.ProcessedAt
            : TimestampTrackingType.None;

    /// <summary>
    /// Two stages: the initial transform turns the raw source columns into a schema, then the
    /// loader's deletes schema transform maps that into the deletes schema.
    /// </summary>
    public IPipelineTableSchema StreamGenerateSchemaForDeletes(IReadOnlyList<SourceSchemaColumn> sourceColumns) =>
        _streamTransformFactory.CreateStreamSchemaTransformForDeletes(Loader)
            .StreamGenerateSchema(_initialStreamTransform.StreamGenerateSchema(sourceColumns));

    public IStreamProcessTransform StreamProcessTransformDeletes(ILogger logger) =>
        _streamTransformFactory.CreateStreamProcessTransformForDeletes(Loader, _dataSupplier, Schemas.SourceSchema, logger);

    /// <summary>
    /// Columns and filter go straight to the fetcher with the supplier's data source and source
    /// table and the loader's overrides; the fetcher's enumerable is returned unbuffered.
    /// </summary>
    public IEnumerable<IDataRow> GetData(IReadOnlyList<IRowRequestColumn> columns, ClauseGroup<IClause> filter,
        ILogger logger, CancellationToken cancellationToken) =>
        _dataFetcher.FetchData(_dataSupplier.DataSource, _dataSupplier.SourceTable, Loader.DataSourceSettingsOverrides,
            columns, filter, null, logger, cancellationToken);

    /// <summary>
    /// start sets where the deletes read begins; unlike GetData, no filter is applied.
    /// </summary>
    public IEnumerable<IDataRow> GetDeletes(WarehouseTimeStamp start, IReadOnlyList<IRowRequestColumn> columns,
        ILogger logger, CancellationToken cancellationToken) =>
        _deletesFetcher.FetchDeletes(_dataSupplier.DataSource, _dataSupplier.SourceTable, Loader.DataSourceSettingsOverrides,
            columns, start, logger, cancellationToken);

    /// <summary>
    /// A new rename worker and repository are built on the executor the caller passes, so the work
    /// uses that executor rather than one held here.
    /// </summary>
    public void RenameIncrementalLoadTableIfRequired(SourceIncrementalLoadTempTable incrementalLoadTable,
        IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken) =>
        new PublishedTableRenameWorker(commandExecutor).RenamePublishedTableIfRequired(PipelineDataSupplierId,
            incrementalLoadTable, _incrementalTablesRepositoryFactory.Create(commandExecutor), logger, cancellationToken);

    /// <summary>
    /// Stores the load table under the pipeline and supplier key; RecordIncrementalDeletesTable
    /// does the same for the deletes table.
    /// </summary>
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
    /// Built anew on each access from the pipeline id and the id derived from the data supplier.
    /// </summary>
    private PipelineDataSupplierId PipelineDataSupplierId => new(_pipeline.Id, DataSupplierId.FromDataSupplier(_dataSupplier));
}
