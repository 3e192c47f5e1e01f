using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Publishes a from-pipeline loader (written from LoaderPublisher's call and the view creator; no file was in the
/// tree): its staging view reads the source pipeline's processed warehouse table. Nothing is materialized.
/// </summary>
public class FromPipelineLoaderPublisher : IFromPipelineLoaderPublisher
{
    private readonly IFromPipelineLoaderViewCreator _viewCreator;
    private readonly IWarehouseOperationContext _warehouseOperationContext;

    public FromPipelineLoaderPublisher(IFromPipelineLoaderViewCreator viewCreator, IWarehouseOperationContext warehouseOperationContext)
    {
        _viewCreator = viewCreator;
        _warehouseOperationContext = warehouseOperationContext;
    }

    public void Publish(IPipeline<IFromPipelineLoader> pipeline, IProcessingContext context, ILogger logger, CancellationToken cancellationToken) =>
        _viewCreator.CreatePublishView(pipeline, _warehouseOperationContext, context,
            pipeline.Loader.SourcePipeline.Resolve().WarehouseTableId, logger, cancellationToken);
}
