using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// Makes the repository of a warehouse's table migration history, on the given command executor.
/// </summary>
public interface IWarehouseTableMigrationStateRepositoryFactory
{
	IWarehouseTableMigrationHistoryRepository CreateWarehouseTableMigrationStateRepository(IWarehouseCommandExecutor commandExecutor);
}
