using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// A query loader's staging schema (written from its callers and the date-settings and data-entry siblings; no
/// implementation was in the tree): the initial stream schema through the loader's stream schema transform.
/// </summary>
public class FromDataSourceQueryStagingSchemaTransformer : IFromDataSourceQueryStagingSchemaTransformer
{
    private readonly IFromDataSourceQueryLoaderStreamTransformFactory _streamTransformFactory;

    public FromDataSourceQueryStagingSchemaTransformer(IFromDataSourceQueryLoaderStreamTransformFactory streamTransformFactory) =>
        _streamTransformFactory = streamTransformFactory;

    public IPipelineTableSchema GetStagingSchema(IPipelineTableSchema? streamInitialSchema, IFromDataSourceQueryLoader loader) =>
        _streamTransformFactory.CreateStreamSchemaTransform(loader).StreamGenerateSchema(streamInitialSchema ?? new PipelineTableSchema());

    public IPipelineTableSchema GetStagingSchema(IPipelineTableSchema? streamInitialSchema, IFromDataSourceQueryLoaderState loaderState) =>
        _streamTransformFactory.CreateStreamSchemaTransform(loaderState).StreamGenerateSchema(streamInitialSchema ?? new PipelineTableSchema());
}
