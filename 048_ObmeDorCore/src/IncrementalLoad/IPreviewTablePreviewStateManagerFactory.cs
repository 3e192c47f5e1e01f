/*
 * Creates a preview state manager from a warehouse command executor and a preview context.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IPreviewTablePreviewStateManagerFactory
    {
        IPreviewTablePreviewStateManager CreatePreviewStateManager(IWarehouseCommandExecutor executor,
                                                                   IPreviewContext previewContext);
    }
}
