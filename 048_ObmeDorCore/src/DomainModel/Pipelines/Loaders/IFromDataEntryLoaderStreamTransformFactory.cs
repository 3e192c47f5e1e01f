/*
 * Creates stream schema transforms from either a live data entry loader or its state, and a stream
 * process transform from a live loader only.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataEntryLoaderStreamTransformFactory
{
    IStreamSchemaTransform CreateStreamSchemaTransformForLoader(IFromDataEntryLoader loader);
    IStreamProcessTransform CreateStreamProcessTransformForLoader(IFromDataEntryLoader loader);
    IStreamSchemaTransform CreateStreamSchemaTransformForLoader(FromDataEntryLoaderState loader);
}
