/*
 * Creates preview materializer operations for a pipeline with a data entry loader, using the given
 * warehouse command executor.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IDataEntryPreviewOperations
    {
        IPreviewMaterializerOperations Create(IPipeline<IFromDataEntryLoader> pipeline, IWarehouseCommandExecutor commandExecutor);
    }
}
