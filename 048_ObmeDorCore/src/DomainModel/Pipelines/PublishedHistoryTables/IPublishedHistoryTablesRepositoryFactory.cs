/*
 * Creates a published history tables repository from a warehouse command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;

public interface IPublishedHistoryTablesRepositoryFactory
{
    IPublishedHistoryTablesRepository Create(IWarehouseCommandExecutor commandExecutor);
}
