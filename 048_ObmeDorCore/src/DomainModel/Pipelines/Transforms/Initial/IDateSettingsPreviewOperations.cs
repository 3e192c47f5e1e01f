/*
 * Creates preview materializer operations for a pipeline with a date settings loader, using a
 * warehouse command executor.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IDateSettingsPreviewOperations
    {
        IPreviewMaterializerOperations Create(IPipeline<IFromDateSettingsLoader> pipeline, IWarehouseCommandExecutor commandExecutor);
    }
}
