/*
 * Builds the warehouse properties view model by loading the pipeline's warehouse statistics
 * through the operation context's command executor. If the model server is not found, it falls
 * back to empty properties.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Models.Pipeline;

[SingleInstance(As = new [] { typeof(IPipelineWarehousePropertiesViewModelFactory)})]
public class PipelineWarehousePropertiesViewModelFactory : IPipelineWarehousePropertiesViewModelFactory
{
    private readonly IDisplayValueFormatter _displayValueFormatter;
    private readonly PipelineWarehousePropertiesPopulator _pipelineWarehousePropertiesPopulator;

    public PipelineWarehousePropertiesViewModelFactory(IDisplayValueFormatter displayValueFormatter, PipelineWarehousePropertiesPopulator pipelineWarehousePropertiesPopulator)
    {
        _displayValueFormatter = displayValueFormatter;
        _pipelineWarehousePropertiesPopulator = pipelineWarehousePropertiesPopulator;
    }

    // The populator queries through the context's command executor and honours the cancellation
    // token. Only ModelServerNotFoundException is caught, so cancellation and other failures reach
    // the caller.
    public PipelineWarehousePropertiesViewModel Create(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
    {
        try
        {
            return new PipelineWarehousePropertiesViewModel(_pipelineWarehousePropertiesPopulator.PopulatePipelineWarehouseProperties(pipeline, warehouseOperationContext.CommandExecutor, cancellationToken), _displayValueFormatter);
        }
        catch(ModelServerNotFoundException)
        {
            // Empty properties still give the view a model, with no counts and no process time.
            return new PipelineWarehousePropertiesViewModel(PipelineWarehouseProperties.Empty, _displayValueFormatter);
        }
    }
}
