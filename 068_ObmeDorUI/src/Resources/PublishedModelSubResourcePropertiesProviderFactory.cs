/*
 * Builds a published sub-resource properties provider for a given published model and resource
 * service by wrapping the model in a new ModelResourcePropertiesProvider, and the factory itself
 * is one shared instance.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IPublishedModelSubResourcePropertiesProviderFactory) })]
    public class PublishedModelSubResourcePropertiesProviderFactory : IPublishedModelSubResourcePropertiesProviderFactory
    {
        public IPublishedModelSubResourcePropertiesProvider SubResourcePropertiesProvider(IContextualResourceService resourceService, PublishedModelResource modelResource)
        {
            return new PublishedModelSubResourcePropertiesProvider(new ModelResourcePropertiesProvider(modelResource), resourceService);
        }
    }
}
