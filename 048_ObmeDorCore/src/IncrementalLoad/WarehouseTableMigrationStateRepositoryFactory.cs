/*
 * Creates a warehouse table migration history repository that works through a command executor
 * supplied by the caller.
 */
using Pelvazo.DependencyInjection;
using Pelvazo.Logging;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

public class WarehouseTableMigrationStateRepositoryFactory : IWarehouseTableMigrationStateRepositoryFactory
{
	public IWarehouseTableMigrationHistoryRepository CreateWarehouseTableMigrationStateRepository(
		IWarehouseCommandExecutor commandExecutor
	)
	{
		// Each call returns a new instance, and the factory keeps no state or cache.
		return new WarehouseTableMigrationHistoryRepository(commandExecutor);
	}
}
