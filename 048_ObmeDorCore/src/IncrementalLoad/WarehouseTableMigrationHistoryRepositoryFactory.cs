/*
 * Creates a new migration history repository for each command executor and holds no state of its
 * own.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
	[SingleInstance(As = new[] {typeof(IWarehouseTableMigrationHistoryRepositoryFactory)})]
	public class WarehouseTableMigrationHistoryRepositoryFactory :
		IWarehouseTableMigrationHistoryRepositoryFactory
	{
		public IWarehouseTableMigrationHistoryRepository CreateRepository(
			IWarehouseCommandExecutor commandExecutor)
			=> new WarehouseTableMigrationHistoryRepository(commandExecutor);
	}
}
