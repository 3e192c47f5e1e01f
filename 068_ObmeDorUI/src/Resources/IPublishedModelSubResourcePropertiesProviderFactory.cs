/*
 * Creates a sub-resource properties provider for one PublishedModelResource, scoped by the
 * supplied contextual resource service.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    public interface IPublishedModelSubResourcePropertiesProviderFactory
    {
        IPublishedModelSubResourcePropertiesProvider SubResourcePropertiesProvider(IContextualResourceService resourceService, PublishedModelResource modelResource);
    }
}
