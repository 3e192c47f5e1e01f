/*
 * Decides whether a data-entry staging table must be rematerialized and, if so, runs a full or
 * incremental load and updates its bookkeeping. Materialize first asks for a full-load reason, and
 * only when there is none does it check whether the stored setting summary is stale. With neither,
 * the info is just marked skipped. InnerMaterialize wraps the load in timestamp updates and
 * summary writes, and MaterializeDataEntry picks the full or incremental path. The command
 * executor from the operation context is read once and passed to every repository and materializer
 * call.
 */
using System;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class RepositoryUpdatingDataEntryMaterializer : IRepositoryUpdatingDataEntryMaterializer
{
    private readonly IFromDataEntryMaterializer _fromDataEntryMaterializer;
    private readonly IStagingPreviewTablesRepositoryFactory _stagingPreviewTablesRepositoryFactory;
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly IDataEntryTimestampRepositoryMaterializationUpdater _timestampRepositoryMaterializationUpdaterProvider;
    private readonly TableRepositoryFactory _tableRepositoryFactory;
    private readonly IHasProcessTimestamp _hasProcessTimestamp;
    private readonly IFromDataEntryFullLoadReasonProvider _fullLoadReasonProvider;
    private readonly ISourceLoadRepositoryFactory _sourceLoadRepositoryFactory;

    public RepositoryUpdatingDataEntryMaterializer(IFromDataEntryMaterializer fromDataEntryMaterializer, IStagingPreviewTablesRepositoryFactory stagingPreviewTablesRepositoryFactory,
        IWarehouseOperationContext warehouseOperationContext, IDataEntryTimestampRepositoryMaterializationUpdater timestampRepositoryMaterializationUpdaterProvider,
        TableRepositoryFactory tableRepositoryFactory, IHasProcessTimestamp hasProcessTimestamp, IFromDataEntryFullLoadReasonProvider fullLoadReasonProvider,
        ISourceLoadRepositoryFactory sourceLoadRepositoryFactory)
    {
        _fromDataEntryMaterializer = fromDataEntryMaterializer;
        _stagingPreviewTablesRepositoryFactory = stagingPreviewTablesRepositoryFactory;
        _warehouseOperationContext = warehouseOperationContext;
        _timestampRepositoryMaterializationUpdaterProvider = timestampRepositoryMaterializationUpdaterProvider;
        _tableRepositoryFactory = tableRepositoryFactory;
        _hasProcessTimestamp = hasProcessTimestamp;
        _fullLoadReasonProvider = fullLoadReasonProvider;
        _sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
    }

    /// <summary>
    /// A fresh MaterializeInfo is assigned only on the loading path, so after a skip the caller
    /// still sees whatever MaterializeInfo held before.
    /// </summary>
    public void Materialize(IPipeline<IFromDataEntryLoader> pipeline, IStagingTableMaterializationDefinition materializationDefinition, MaterializeDataEntryInfo materializeInfo,
        ModelProcessOptions processOptions, ILogger logger, CancellationToken cancellationToken)
    {
        var warehouseCommandExecutor = _warehouseOperationContext.CommandExecutor;
        var fullLoadReason = _fullLoadReasonProvider.GetFullLoadReason(materializationDefinition, warehouseCommandExecutor, cancellationToken);

        // The || short-circuits: when a full-load reason exists, the source-load repository is
        // never created or queried for the summary status.
        if (fullLoadReason is not null || EnteredDataHasChanged(materializationDefinition, warehouseCommandExecutor, cancellationToken))
        {
            materializeInfo.Skipped = false;
            materializeInfo.MaterializeInfo = new MaterializeInfo();

            InnerMaterialize(pipeline, materializationDefinition, fullLoadReason, materializeInfo, processOptions, warehouseCommandExecutor, logger, cancellationToken);
        }
        else
        {
            materializeInfo.Skipped = true;
        }
    }

    private void InnerMaterialize(IPipeline<IFromDataEntryLoader> pipeline, IStagingTableMaterializationDefinition materializationDefinition, IFullLoadReason? fullLoadReason,
        MaterializeDataEntryInfo materializeInfo, ModelProcessOptions processOptions, IWarehouseCommandExecutor commandExecutor,
        ILogger logger, CancellationToken cancellationToken)
    {
        // This repository is created before the load but used only afterwards, to stamp the last
        // migration time.
        var stagingTableRepository = _tableRepositoryFactory.Create(pipeline, commandExecutor).StagingTableRepository;

        var stagingPreviewTablesRepository = _stagingPreviewTablesRepositoryFactory.Create(commandExecutor);
        // The summary is cleared here and written again only after MaterializeDataEntry returns,
        // so an exception during loading leaves it cleared instead of holding the new settings.
        stagingPreviewTablesRepository.ClearSummary(materializationDefinition.StagingTableId);

        _timestampRepositoryMaterializationUpdaterProvider.UpdateTimestampPreMaterialization(materializationDefinition);

        MaterializeDataEntry(pipeline, fullLoadReason, materializationDefinition, materializeInfo, processOptions, commandExecutor, logger, cancellationToken);

        stagingPreviewTablesRepository.SetStagingTableMaterializationSettingSummary(materializationDefinition.StagingTableId, materializationDefinition.StagingTableSettingSummary);

        stagingTableRepository.UpdateStagingTableLastMigrationTime();

        // This runs last, so it is reached only if every earlier step returned without throwing.
        // It reads the process timestamp again rather than reusing the one taken in
        // MaterializeDataEntry.
        _timestampRepositoryMaterializationUpdaterProvider.UpdateTimestampPostMaterialization(materializationDefinition, _hasProcessTimestamp.Get(), commandExecutor);
    }

    private void MaterializeDataEntry(IPipeline<IFromDataEntryLoader> pipeline, IFullLoadReason? fullLoadReason, IStagingTableMaterializationDefinition materializationDefinition,
        MaterializeDataEntryInfo materializeInfo, ModelProcessOptions processOptions, IWarehouseCommandExecutor commandExecutor,
        ILogger logger, CancellationToken cancellationToken)
    {
        ProcessTimeStamp processTimeStamp = _hasProcessTimestamp.Get();
        // A reason from the provider takes precedence, and otherwise the loader's keys decide.
        // Example: if the provider returned null and KeysSupportIncremental() is false, the reason
        // becomes NoStagingKeysDefined and a full load runs. If the keys support incremental
        // loading, the result stays null and the incremental branch runs.
        var fullLoadReasonEnforced = fullLoadReason ?? NoKeysForIncremental(pipeline);

        if (fullLoadReasonEnforced is not null)
        {
            materializeInfo.IncrementalLoad = false;
            materializeInfo.FullLoadReason = fullLoadReasonEnforced;
            // FullLoadReason is assigned only on this branch, and only the incremental call below
            // receives processOptions.
            _fromDataEntryMaterializer.MaterializeFullLoad(materializationDefinition, pipeline, materializeInfo, processTimeStamp, commandExecutor, logger, cancellationToken);
        }
        else
        {
            materializeInfo.IncrementalLoad = true;
            _fromDataEntryMaterializer.MaterializeIncremental(materializationDefinition, pipeline, materializeInfo, processTimeStamp, processOptions, commandExecutor,
                logger, cancellationToken);
        }
    }

    /// <summary>
    /// Yields a NoStagingKeysDefined reason with an empty string array when the loader's keys
    /// cannot drive incremental loading, and null otherwise.
    /// </summary>
    private static IFullLoadReason? NoKeysForIncremental(IPipeline<IFromDataEntryLoader> pipeline) =>
        pipeline.Loader.KeysSupportIncremental()
            ? null
            : new FullLoadReason(FullLoadReasonCode.NoStagingKeysDefined, Array.Empty<string>());

    /// <summary>
    /// Only SummaryIsStale counts as a change. Any other status for the stored setting summary
    /// counts as unchanged and leads Materialize to skip.
    /// </summary>
    private bool EnteredDataHasChanged(IStagingTableMaterializationDefinition materializationDefinition, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken) =>
        _sourceLoadRepositoryFactory.CreateRepository(commandExecutor).GetStagingTableMaterializationSettingSummaryStatus(materializationDefinition.StagingTableId,
            materializationDefinition.StagingTableSettingSummary, cancellationToken) == SummaryStatus.SummaryIsStale;
}
