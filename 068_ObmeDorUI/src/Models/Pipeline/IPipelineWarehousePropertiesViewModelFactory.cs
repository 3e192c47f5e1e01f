/*
 * Builds the warehouse properties view model for a pipeline from a warehouse operation context,
 * with a cancellation token for the work.
 */
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IPipelineWarehousePropertiesViewModelFactory
    {
        PipelineWarehousePropertiesViewModel Create(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken);
    }
}
