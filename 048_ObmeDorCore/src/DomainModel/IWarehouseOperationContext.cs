/*
 * Bundles a warehouse command executor with the pipeline published-view repository so both travel
 * as one argument, as in the loader primary key detection job factory.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel;

public interface IWarehouseOperationContext
{
    IWarehouseCommandExecutor CommandExecutor { get; }
    IPipelinePublishedViewRepository PublishedViewRepository { get; }
}
