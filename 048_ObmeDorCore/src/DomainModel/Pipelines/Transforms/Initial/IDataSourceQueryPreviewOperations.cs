/*
 * Creates preview materializer operations for a pipeline with a data source query loader. It takes
 * the source table preview definition, the preview context and a warehouse command executor.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IDataSourceQueryPreviewOperations
    {
        IPreviewMaterializerOperations Create(IPipeline<IFromDataSourceQueryLoader> pipeline, ISourceTablePreviewDefinition previewDefinition, IPreviewContext previewContext, IWarehouseCommandExecutor commandExecutor);
    }
}
