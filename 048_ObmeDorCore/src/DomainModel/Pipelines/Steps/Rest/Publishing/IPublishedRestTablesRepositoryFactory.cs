/*
 * Builds a REST tables repository bound to the given warehouse command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing
{
    public interface IPublishedRestTablesRepositoryFactory
    {
        IPublishedRestTablesRepository CreateRepository(IWarehouseCommandExecutor commandExecutor);
    }
}
