/*
 * Supplies a new PipelinePublishedWarehouseTablesRepository bound to the given warehouse command
 * executor on each call, while the factory itself is registered as a single instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(IPipelinePublishedWarehouseTablesRepositoryFactory) })]
    internal class PipelinePublishedWarehouseTablesRepositoryFactory : IPipelinePublishedWarehouseTablesRepositoryFactory
    {
        public IPipelinePublishedWarehouseTablesRepository Create(IWarehouseCommandExecutor executor) => new PipelinePublishedWarehouseTablesRepository(executor);
    }
}
