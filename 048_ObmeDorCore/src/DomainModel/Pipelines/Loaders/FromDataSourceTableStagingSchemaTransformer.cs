using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// A table loader's staging schema (written from its callers and the date-settings and data-entry siblings; no
/// implementation was in the tree): the initial stream schema through the loader's stream schema transform.
/// </summary>
public class FromDataSourceTableStagingSchemaTransformer : IFromDataSourceTableStagingSchemaTransformer
{
    private readonly IFromDataSourceTableLoaderStreamTransformFactory _streamTransformFactory;

    public FromDataSourceTableStagingSchemaTransformer(IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory) =>
        _streamTransformFactory = streamTransformFactory;

    public IPipelineTableSchema GetStagingSchema(IPipelineTableSchema? streamInitialSchema, IFromDataSourceTableLoader loader) =>
        _streamTransformFactory.CreateStreamSchemaTransform(loader).StreamGenerateSchema(streamInitialSchema ?? new PipelineTableSchema());

    public IPipelineTableSchema GetStagingSchema(IPipelineTableSchema streamInitialSchema, IFromDataSourceTableLoaderState loaderState) =>
        _streamTransformFactory.CreateStreamSchemaTransform(loaderState).StreamGenerateSchema(streamInitialSchema);
}
