using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Previews a from-pipeline loader (written from LoaderPreviewPopulator's call; no file was in the tree): its view
/// reads the source pipeline's preview warehouse table of this preview run (the table the source pipeline's preview
/// finalizes into, CreatePreviewTempWarehouseTableId of its database name); the view creator makes the view and
/// registers it on the context.
/// </summary>
public class FromPipelineLoaderPreviewPopulator
{
    private readonly IFromPipelineLoaderViewCreator _viewCreator;
    private readonly ILogger _logger;

    public FromPipelineLoaderPreviewPopulator(IFromPipelineLoaderViewCreator viewCreator, ILogger logger)
    {
        _viewCreator = viewCreator;
        _logger = logger;
    }

    public void Populate(IPipeline<IFromPipelineLoader> pipeline, IPreviewContext previewContext,
        IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
    {
        var commandExecutor = warehouseOperationContext.CommandExecutor;
        var sourcePipeline = pipeline.Loader.SourcePipeline.Resolve();
        var fromTableId = commandExecutor.CreatePreviewTempWarehouseTableId(sourcePipeline.DerivedPipelineName.Database);
        _viewCreator.CreatePreviewView(pipeline.Loader, commandExecutor, previewContext, fromTableId, _logger, cancellationToken);
    }
}
