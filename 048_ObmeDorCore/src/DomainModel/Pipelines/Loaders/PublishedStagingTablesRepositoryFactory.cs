/*
 * Creates published staging table repositories that run on a command executor chosen by the
 * caller, while sharing the one timestamp converter injected here. Because the executor is given
 * on each call, this single factory instance can serve different warehouse operations.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(IPublishedStagingTablesRepositoryFactory) })]
    public class PublishedStagingTablesRepositoryFactory : IPublishedStagingTablesRepositoryFactory
    {
        private IWarehouseTimeStampConverter _warehouseTimeStampConverter;

        public PublishedStagingTablesRepositoryFactory(IWarehouseTimeStampConverter warehouseTimeStampConverter)
        {
            _warehouseTimeStampConverter = warehouseTimeStampConverter;
        }

        public IPublishedStagingTablesRepository Create(IWarehouseCommandExecutor commandExecutor)
        {
            return new PublishedStagingTablesRepository(commandExecutor, _warehouseTimeStampConverter);
        }
    }
}
