using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Whether the consumer view can show a resource (written from its callers): its type's registered view says
    /// so (IResourceView.ConsumerViewSupported). A type with no registered view is not supported.
    /// </summary>
    public interface IConsumerViewCompatibility
    {
        bool IsSupported(ResourceProperties resourceProperties);
    }

    public class ConsumerViewCompatibility : IConsumerViewCompatibility
    {
        private readonly IResourceViewIndex _views;

        public ConsumerViewCompatibility(IResourceViewIndex views)
        {
            _views = views;
        }

        public bool IsSupported(ResourceProperties resourceProperties) =>
            _views.ContainsKey(resourceProperties.ResourceType) && _views[resourceProperties.ResourceType].ConsumerViewSupported;
    }
}
