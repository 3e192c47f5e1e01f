/*
 * Creates a history table schema repository from a warehouse command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;

public interface IPublishedHistoryTableSchemaRepositoryFactory
{
    IPublishedHistoryTableSchemaRepository Create(IWarehouseCommandExecutor commandExecutor);
}
