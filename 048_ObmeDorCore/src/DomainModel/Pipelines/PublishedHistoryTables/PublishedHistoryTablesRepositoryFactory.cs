/*
 * Registered as the single shared IPublishedHistoryTablesRepositoryFactory. Each Create call
 * builds a new repository bound to the given command executor.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables
{
    [SingleInstance(As = [typeof(IPublishedHistoryTablesRepositoryFactory)])]
    internal class PublishedHistoryTablesRepositoryFactory : IPublishedHistoryTablesRepositoryFactory
    {
        public IPublishedHistoryTablesRepository Create(IWarehouseCommandExecutor commandExecutor)
        {
            return new PublishedHistoryTablesRepository(commandExecutor);
        }
    }
}
