/*
 * Four lookups, each returning a Maybe: the published model resource or its resource properties,
 * starting from either a model's resource properties or the model resource itself.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public interface IFindPublishedModelResource
{
    Maybe<PublishedModelResource> GetPublishedModelResource(ResourceProperties modelResourceProperties);
    Maybe<PublishedModelResource> GetPublishedModelResource(IModelResource modelResource);

    Maybe<ResourceProperties> GetPublishedModelResourceProperties(ResourceProperties modelResourceProperties);
    Maybe<ResourceProperties> GetPublishedModelResourceProperties(IModelResource modelResource);
}
