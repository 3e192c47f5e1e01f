/*
 * Holds the command executor and query executor handed to each warehouse upgrader.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders
{
	public class WarehouseUpgraderContext : IWarehouseUpgraderContext
	{
		public WarehouseUpgraderContext(IWarehouseCommandExecutor warehouseCommandExecutor, IDatabaseQueryExecutor databaseQueryExecutor)
		{
			WarehouseCommandExecutor = warehouseCommandExecutor;
			DatabaseQueryExecutor = databaseQueryExecutor;
		}

		public IWarehouseCommandExecutor WarehouseCommandExecutor { get; }
		public IDatabaseQueryExecutor DatabaseQueryExecutor { get; }
	}
}
