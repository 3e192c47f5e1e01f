/*
 * Lets an internal resource build its published form, given a tags provider.
 */
using ObmeDor.UI.Models.Pipeline;

namespace ObmeDor.UI.Resources
{
    internal interface IPublishableResource
    {
        IPublishedResource CreatePublishedResource(IResourceTagsProvider tagsProvider);
    }
}
