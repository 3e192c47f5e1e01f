/*
 * Answers the last-full-load query by handing the pipeline's WarehouseTableId to the migration
 * history repository, which is injected once through the constructor; the repository's Maybe
 * result and the cancellation token pass through unchanged.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

#nullable enable

namespace ObmeDor.Core.IncrementalLoad;

public class WarehouseLastFullLoadTimeProvider : IWarehouseLastFullLoadTimeProvider
{
    public WarehouseLastFullLoadTimeProvider(
        IWarehouseTableMigrationHistoryRepository warehouseTableMigrationHistoryRepository)
    {
        _warehouseTableMigrationHistoryRepository = warehouseTableMigrationHistoryRepository;
    }

    public Maybe<WarehouseTimeStamp> LastWarehouseFullLoad(IPipeline pipeline, CancellationToken cancellationToken)
    {
        // Pipelines that share a WarehouseTableId get the same time, since only the table id
        // reaches the repository.
        return _warehouseTableMigrationHistoryRepository.RetrieveLastFullLoadProcessTime(pipeline.WarehouseTableId,
            cancellationToken);
    }

    private IWarehouseTableMigrationHistoryRepository _warehouseTableMigrationHistoryRepository;
}
