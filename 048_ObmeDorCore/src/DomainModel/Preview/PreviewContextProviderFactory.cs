/*
 * Creates preview context providers for a given source preview size over shared processing and
 * warehouse contexts.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Preview;

internal class PreviewContextProviderFactory : IPreviewContextProviderFactory
{
    private readonly IProcessingContextFactory _processContextFactory;
    private readonly IWarehouseOperationContext _warehouseOperationContext;

    public PreviewContextProviderFactory(IProcessingContextFactory processContextFactory,
        IWarehouseOperationContext warehouseOperationContext)
    {
        _processContextFactory = processContextFactory;
        _warehouseOperationContext = warehouseOperationContext;
    }

    /// <summary>
    /// A new provider is returned on each call; only the preview size differs between them.
    /// </summary>
    public IPreviewContextProvider Create(SourcePreviewSize previewSize) =>
        new PreviewContextProvider(_processContextFactory, _warehouseOperationContext, previewSize);
}
