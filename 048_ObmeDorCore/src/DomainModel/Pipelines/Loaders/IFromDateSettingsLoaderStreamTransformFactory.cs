using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Helper methods for creating the common stream transforms
/// used to load data in the FromDateSettingsLoader type loader.
/// </summary>
public interface IFromDateSettingsLoaderStreamTransformFactory
{
    /// <summary>
    /// Builds the transform that produces date rows from a live loader.
    /// </summary>
    public IStreamProcessTransform CreateStreamProcessTransformForLoader(IFromDateSettingsLoader loader);
    /// <summary>
    /// Builds the schema transform from editable state.
    /// </summary>
    public IStreamSchemaTransform CreateStreamSchemaTransformForLoader(IFromDateSettingsLoaderState loader);
}
