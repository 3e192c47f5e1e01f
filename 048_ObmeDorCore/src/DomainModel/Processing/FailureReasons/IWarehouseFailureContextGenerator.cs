/*
 * Converts a warehouse exception, along with a pipeline, into a task failure context.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    public interface IWarehouseFailureContextGenerator
    {
        ITaskFailureContext ConvertWarehouseException(WarehouseException ex, IPipeline pipeline);
    }
}
