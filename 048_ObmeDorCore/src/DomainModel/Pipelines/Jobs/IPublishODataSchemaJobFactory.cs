/*
 * Creates the OData schema publishing job within a warehouse operation context.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IPublishODataSchemaJobFactory
    {
        IPublishODataSchemaJob Create(
            IWarehouseOperationContext warehouseOperationContext);
    }
}
