using System;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Provides the model resource properties for the given resource. The model resource properties
/// are the properties for the first <see cref="ModelResource"/> found in the resource's ancestors.
/// </summary>
public class ModelResourcePropertiesProvider : IModelResourcePropertiesProvider
{
    /// <summary>
    /// The ancestor walk runs once, on first use, and the result, found or not, is cached for the
    /// life of this provider.
    /// </summary>
    private readonly Lazy<Maybe<ResourceProperties>> _modelResourceProperties;

    public ModelResourcePropertiesProvider(Resource resource)
    {
        _modelResourceProperties =
            new Lazy<Maybe<ResourceProperties>>(() => ResourceHelper.FindResourcePropertiesInAncestors<ModelResource>(resource.Properties));
    }

    public ResourceProperties FindModelResourceProperties()
    {
        // A cached miss throws on every call, not just the first.
        return _modelResourceProperties.Value.Or(() => throw new ModelResourceNotFoundException());
    }
}
