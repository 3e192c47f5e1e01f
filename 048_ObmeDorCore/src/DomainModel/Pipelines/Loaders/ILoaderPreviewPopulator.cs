using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderPreviewPopulator
{
    /// <summary>
    /// This method establishes the preview table for the provided pipeline
    /// </summary>
    Task PopulatePreview(
        IPipeline pipeline,
        bool useProcessedDataIfAvailable,
        IPreviewContext context,
        IWarehouseOperationContext warehouseOperationContext,
        CancellationToken cancellationToken);
}
