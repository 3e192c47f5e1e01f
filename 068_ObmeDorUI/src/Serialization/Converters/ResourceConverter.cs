using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Serialization.Converters;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Serialization.Converters;

[SingleInstance]
// ReSharper disable once UnusedType.Global
public class ResourceConverter
{
    private readonly IResourceConverter<ModelResource, GarmeFen.Resources.Serialization.SerializationModels.ModelResource> modelResourceConverter;

    /// <summary>
    /// Creates a new instance
    /// </summary>
    /// <param name="modelResourceConverter">A model resource converter</param>
    public ResourceConverter(IResourceConverter<ModelResource, GarmeFen.Resources.Serialization.SerializationModels.ModelResource> modelResourceConverter)
    {
        this.modelResourceConverter = modelResourceConverter;
    }

    /// <summary>
    /// Converts the supplied domain <see cref="Resource"/> to its serialized format
    /// </summary>
    /// <param name="domain">The domain resource to convert</param>
    /// <returns>The converted resource, or null if the resource type has no converter</returns>
    public GarmeFen.Resources.Serialization.SerializationModels.Resource? Convert(Resource domain)
    {
        return domain switch
        {
            ModelResource modelResource => modelResourceConverter.ToSerialized(modelResource),
            _ => null
        };
    }
}
