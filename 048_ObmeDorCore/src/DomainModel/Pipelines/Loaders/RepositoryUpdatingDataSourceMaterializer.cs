/*
 * Performs one staging load for an already resolved plan and then records what was done.
 * Materialize builds the preview and source-load repositories on the operation's command executor.
 * It sends the plan through Switch to the matching IDataSourceMaterializer calls and, after each
 * kind of load, writes the matching source-load summary. An instance is tied at construction to
 * one staging table repository. The staging table id for the preview and source-load records comes
 * from the definition passed to each call, so callers must keep the two pointing at the same
 * table.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Loads a data-source loader's staging table the way the load plan says and keeps the records beside it (written
/// from FromDataSourceQuerySourceJobsFactory's call and its data-entry and date-settings siblings; no file was in the
/// tree). The stored preview summary is cleared before the load and set again after it, so a load that throws leaves
/// none. Then the staging table's migration time and the source-load record (settings summary, timestamp settings of
/// an incremental load, deletes captured) are written with the process timestamp. The plan was resolved after the
/// skip checks, so a load that runs returns no skip reason.
/// </summary>
public class RepositoryUpdatingDataSourceMaterializer : IRepositoryUpdatingDataSourceMaterializer
{
    private readonly IDataSourceMaterializer _dataSourceMaterializer;
    private readonly IStagingPreviewTablesRepositoryFactory _stagingPreviewTablesRepositoryFactory;
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly ISourceLoadRepositoryFactory _sourceLoadRepositoryFactory;
    /// <summary>
    /// Fixed per instance; UpdateStagingTableLastMigrationTime takes no table id, so it always
    /// updates the table this repository was built for.
    /// </summary>
    private readonly IDataSupplierPipelinePublishedStagingTableRepository _stagingTableRepository;
    private readonly IHasProcessTimestamp _hasProcessTimestamp;

    public RepositoryUpdatingDataSourceMaterializer(IDataSourceMaterializer dataSourceMaterializer,
        IStagingPreviewTablesRepositoryFactory stagingPreviewTablesRepositoryFactory,
        IWarehouseOperationContext warehouseOperationContext, ISourceLoadRepositoryFactory sourceLoadRepositoryFactory,
        IDataSupplierPipelinePublishedStagingTableRepository stagingTableRepository, IHasProcessTimestamp hasProcessTimestamp)
    {
        _dataSourceMaterializer = dataSourceMaterializer;
        _stagingPreviewTablesRepositoryFactory = stagingPreviewTablesRepositoryFactory;
        _warehouseOperationContext = warehouseOperationContext;
        _sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
        _stagingTableRepository = stagingTableRepository;
        _hasProcessTimestamp = hasProcessTimestamp;
    }

    /// <summary>
    /// Always returns null when it returns; a failure in any load or record step propagates as an
    /// exception instead of a skip reason.
    /// </summary>
    public DataSourceMigrationSkipReason? Materialize(ISourceLoadPlan plan, IPipeline<IFromDataSourceLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition, IParameterResolver parameterResolver,
        MaterializeSourceInfo materializeSourceInfo, IPipelineRetrySettings pipelineRetrySettings,
        ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
    {
        var commandExecutor = _warehouseOperationContext.CommandExecutor;
        var stagingTableId = materializationDefinition.StagingTableId;
        var previewTablesRepository = _stagingPreviewTablesRepositoryFactory.Create(commandExecutor);
        var sourceLoadRepository = _sourceLoadRepositoryFactory.CreateRepository(commandExecutor);
        // Read once so every record written by this call carries the same process timestamp.
        var processTimestamp = _hasProcessTimestamp.Get();

        // Cleared first, and the new summary is set only at the end, so an exception anywhere
        // below leaves the staging table with no preview summary.
        previewTablesRepository.ClearSummary(stagingTableId);

        // Switch runs exactly one handler, and the handlers must stay in the order of the plan's
        // cases. In every case the summary write comes after the load, so a load that throws
        // records no summary.
        plan.Switch(
            fullLoad =>
            {
                _dataSourceMaterializer.MaterializeWithFullLoad(pipeline, materializationDefinition, fullLoad.Reason,
                    parameterResolver, materializeSourceInfo, commandExecutor, pipelineRetrySettings, logger, cancellationToken);
                // A full load records the plain summary, with no timestamp column settings.
                sourceLoadRepository.SetMaterializationSummary(stagingTableId, materializationDefinition.StagingTableSettingSummary, processTimestamp);
            },
            fullLoadWithPartition =>
            {
                _dataSourceMaterializer.MaterializeWithPartitions(pipeline, materializationDefinition,
                    fullLoadWithPartition.PartitionConfiguration, fullLoadWithPartition.Reason, parameterResolver,
                    materializeSourceInfo, commandExecutor, pipelineRetrySettings, logger, cancellationToken);
                sourceLoadRepository.SetMaterializationSummary(stagingTableId, materializationDefinition.StagingTableSettingSummary, processTimestamp);
            },
            incremental =>
            {
                _dataSourceMaterializer.MaterializeWithIncremental(pipeline, materializationDefinition,
                    incremental.TimestampColumnSettings, incremental.IncrementalTimestamp, incremental.ActiveRange,
                    parameterResolver, materializeSourceInfo, commandExecutor, modelProcessOptions, pipelineRetrySettings,
                    logger, cancellationToken);
                // Unlike the full-load cases, the incremental summary also stores the timestamp
                // column settings the load used.
                sourceLoadRepository.SetIncrementalMaterializationSummary(stagingTableId,
                    materializationDefinition.StagingTableSettingSummary, incremental.TimestampColumnSettings, processTimestamp);
            },
            incrementalWithDeletes =>
            {
                _dataSourceMaterializer.MaterializeWithIncremental(pipeline, materializationDefinition,
                    incrementalWithDeletes.TimestampColumnSettings, incrementalWithDeletes.IncrementalTimestamp,
                    incrementalWithDeletes.ActiveRange, parameterResolver, materializeSourceInfo, commandExecutor,
                    modelProcessOptions, pipelineRetrySettings, logger, cancellationToken);
                // Deletes are fetched only after the incremental rows have loaded, using their own
                // tracking timestamp.
                _dataSourceMaterializer.MaterializeDeletes(pipeline, materializationDefinition,
                    incrementalWithDeletes.DeletesTrackingTimestamp, materializeSourceInfo, commandExecutor,
                    modelProcessOptions, pipelineRetrySettings, logger, cancellationToken);
                sourceLoadRepository.SetIncrementalMaterializationSummary(stagingTableId,
                    materializationDefinition.StagingTableSettingSummary, incrementalWithDeletes.TimestampColumnSettings, processTimestamp);
                // Set only when both the incremental load and the deletes load succeeded, with the
                // same process timestamp as the summary.
                sourceLoadRepository.SetDeletesCaptured(stagingTableId, processTimestamp);
            },
            partitioned =>
            {
                // The argument order here puts the retry settings before the model process
                // options, unlike the incremental calls.
                _dataSourceMaterializer.MaterializeActiveRangeWithPartitions(pipeline, materializationDefinition,
                    partitioned.PartitionConfiguration, parameterResolver, materializeSourceInfo, commandExecutor,
                    pipelineRetrySettings, modelProcessOptions, logger, cancellationToken);
                sourceLoadRepository.SetMaterializationSummary(stagingTableId, materializationDefinition.StagingTableSettingSummary, processTimestamp);
            });

        // Reached only after a successful load; stores the same setting summary that the
        // source-load record received.
        previewTablesRepository.SetStagingTableMaterializationSettingSummary(stagingTableId, materializationDefinition.StagingTableSettingSummary);
        // Last, so the migration time moves only after the data and all records are written.
        _stagingTableRepository.UpdateStagingTableLastMigrationTime();
        return null;
    }
}
