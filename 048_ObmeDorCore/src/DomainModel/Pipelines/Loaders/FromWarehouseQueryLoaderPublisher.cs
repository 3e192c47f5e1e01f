using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Publishes a warehouse query loader (written from LoaderPublisher's call and the view creator; no file was in the
/// tree): the query reads warehouse tables, so its staging view is all there is to publish.
/// </summary>
public class FromWarehouseQueryLoaderPublisher : IFromWarehouseQueryLoaderPublisher
{
    private readonly IFromWarehouseQueryLoaderViewCreator _viewCreator;
    private readonly IWarehouseOperationContext _warehouseOperationContext;

    public FromWarehouseQueryLoaderPublisher(IFromWarehouseQueryLoaderViewCreator viewCreator, IWarehouseOperationContext warehouseOperationContext)
    {
        _viewCreator = viewCreator;
        _warehouseOperationContext = warehouseOperationContext;
    }

    public void Publish(IPipeline<IFromWarehouseQueryLoader> pipeline, IProcessingContext context, ILogger logger, CancellationToken cancellationToken) =>
        _viewCreator.CreatePublishView(pipeline, _warehouseOperationContext, context, logger, cancellationToken);
}
