/*
 * Converts domain resources into their serialization models. Only ModelResource has a converter,
 * which is injected and shared by this single-instance class. Any other resource type yields null
 * instead of an error.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Resource = GarmeFen.Core.Resources.Resource;
using GarmeFen.Core.Resources.SerializationModels;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Serialization.Converters;

[SingleInstance]
// ReSharper disable once UnusedType.Global
public class ResourceConverter
{
    private readonly IDomainResourceConverter<ModelResource> modelResourceConverter;

    /// <summary>
    /// Creates a new instance
    /// </summary>
    /// <param name="modelResourceConverter">A model resource converter</param>
    public ResourceConverter(IDomainResourceConverter<ModelResource> modelResourceConverter)
    {
        this.modelResourceConverter = modelResourceConverter;
    }

    /// <summary>
    /// Converts the supplied domain <see cref="Resource"/> to its serialized format
    /// </summary>
    /// <param name="domain">The domain resource to convert</param>
    /// <returns>The converted resource, or null if the resource type has no converter</returns>
    public GarmeFen.Core.Resources.SerializationModels.Resource? Convert(Resource domain)
    {
        // A null domain also matches the discard arm and returns null rather than throwing. A new
        // resource type is converted only once it has an arm here.
        return domain switch
        {
            ModelResource modelResource => modelResourceConverter.ToSerialized(modelResource),
            _ => null
        };
    }
}
