/*
 * Creates the clean-warehouse-relationships job from a read-only model and a warehouse operation
 * context.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface ICleanWarehouseRelationshipsJobFactory
    {
        ICleanWarehouseRelationshipsJob CreateJob(
            IReadOnlyModel model,
            IWarehouseOperationContext warehouseOperationContext);
    }
}
