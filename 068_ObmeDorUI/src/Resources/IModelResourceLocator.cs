/*
 * Three lookups by model id and user, returning the model resource, its published form, or its
 * properties.
 */
using GarmeFen.Core.Security;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources;

public interface IModelResourceLocator
{
    ModelResource GetModelResource(Guid modelId, User user);

    PublishedModelResource GetPublishedModelResource(Guid modelId, User user);

    ResourceProperties GetModelResourceProperties(Guid modelId, User user);
}
