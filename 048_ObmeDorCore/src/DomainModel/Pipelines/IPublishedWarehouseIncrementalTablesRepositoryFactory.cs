/*
 * Creates an incremental tables repository from a warehouse command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPublishedWarehouseIncrementalTablesRepositoryFactory
	{
		IPublishedWarehouseIncrementalTablesRepository Create(IWarehouseCommandExecutor executor);
	}
}
