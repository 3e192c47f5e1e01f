/*
 * Creates warehouse views for a pipeline-sourced loader, one used when publishing and one used
 * when previewing.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;
using Serilog;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromPipelineLoaderViewCreator
{
    /// <summary>
    /// Builds the publish view over the warehouse table named by fromTableId, using the warehouse
    /// operation context.
    /// </summary>
    void CreatePublishView(
        IPipeline<IFromPipelineLoader> pipeline,
        IWarehouseOperationContext warehouseContext,
        IProcessingContext context,
        IWarehouseTableId fromTableId,
        ILogger logger,
        CancellationToken cancellationToken);

    /// <summary>
    /// Builds the preview view over a temporary preview table through a command executor. It takes
    /// the loader rather than its pipeline.
    /// </summary>
    void CreatePreviewView(
        IFromPipelineLoader loader,
        IWarehouseCommandExecutor executor,
        IPreviewContext context,
        PreviewTempWarehouseTableId fromTableId,
        ILogger logger,
        CancellationToken cancellationToken);
}
