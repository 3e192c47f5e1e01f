/*
 * Creates a drop-history job for one pipeline within a warehouse operation context.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IDropHistoryTableJobFactory
    {
        IDropHistoryTableJob Create(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext);
    }
}
