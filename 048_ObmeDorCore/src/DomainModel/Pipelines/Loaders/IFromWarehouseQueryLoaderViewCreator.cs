/*
 * Creates warehouse views for a warehouse query loader, one for publishing and one for previewing.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Warehouse;
using Serilog;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromWarehouseQueryLoaderViewCreator
{
    /// <summary>
    /// Builds the publish view. Unlike the pipeline loader variant, no source table id is passed.
    /// </summary>
    void CreatePublishView(
        IPipeline<IFromWarehouseQueryLoader> pipeline,
        IWarehouseOperationContext warehouseContext,
        IProcessingContext context,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Builds the preview view through a command executor. PreviewSettings and
    /// useProcessedDataIfAvailable let the caller choose what preview data is used.
    /// </summary>
    void CreatePreviewView(
        IPipeline<IFromWarehouseQueryLoader> pipeline,
        IWarehouseCommandExecutor executor,
        IPreviewContext context,
        PreviewSettings previewSettings,
        bool useProcessedDataIfAvailable,
        ILogger logger,
        CancellationToken cancellationToken);
}
