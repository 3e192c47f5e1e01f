using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Previews a warehouse query loader (written from LoaderPreviewPopulator's call; no file was in the tree): the query
/// reads warehouse tables, so nothing is materialized; the view creator makes the preview view over the query (on
/// processed tables when asked and they exist) and registers it on the context. A warehouse query has no data source
/// and so no preview row limit of its own: the settings are unlimited, as for the date-settings and data-entry loaders.
/// </summary>
public class FromWarehouseQueryLoaderPreviewPopulator
{
    private readonly IFromWarehouseQueryLoaderViewCreator _viewCreator;
    private readonly ILogger _logger;

    public FromWarehouseQueryLoaderPreviewPopulator(IFromWarehouseQueryLoaderViewCreator viewCreator, ILogger logger)
    {
        _viewCreator = viewCreator;
        _logger = logger;
    }

    public void Populate(IPipeline<IFromWarehouseQueryLoader> pipeline, bool useProcessedDataIfAvailable,
        IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken) =>
        _viewCreator.CreatePreviewView(pipeline, warehouseOperationContext.CommandExecutor, previewContext,
            PreviewSettings.Unlimited, useProcessedDataIfAvailable, _logger, cancellationToken);
}
