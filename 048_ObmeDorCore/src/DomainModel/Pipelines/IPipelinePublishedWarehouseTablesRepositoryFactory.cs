/*
 * Creates a published warehouse tables repository from a warehouse command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelinePublishedWarehouseTablesRepositoryFactory
	{
		IPipelinePublishedWarehouseTablesRepository Create(IWarehouseCommandExecutor executor);
	}
}
