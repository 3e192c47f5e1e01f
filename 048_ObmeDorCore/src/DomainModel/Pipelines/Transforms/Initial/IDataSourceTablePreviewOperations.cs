/*
 * Creates preview materializer operations for a pipeline with a data source table loader. Unlike
 * the query variant, it also takes an IDataSupplier along with the preview definition, context and
 * command executor.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IDataSourceTablePreviewOperations
    {
        IPreviewMaterializerOperations Create(IPipeline<IFromDataSourceTableLoader> pipeline, IDataSupplier dataSupplier, ISourceTablePreviewDefinition previewDefinition, IPreviewContext previewContext, IWarehouseCommandExecutor commandExecutor);
    }
}
