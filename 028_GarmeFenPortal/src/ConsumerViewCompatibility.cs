using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Whether the consumer (read-only) view can show a resource: its type's resource view says so
    /// (<see cref="IResourceView.ConsumerViewSupported"/>). Written from its callers (ribbon, context menu,
    /// permalinks, folder and scorecard models), which use it to offer distributing and sharing links.
    /// </summary>
    public interface IConsumerViewCompatibility
    {
        bool IsSupported(ResourceProperties resourceProperties);
    }

    [SingleInstance(As = new[] { typeof(IConsumerViewCompatibility) })]
    internal class ConsumerViewCompatibility : IConsumerViewCompatibility
    {
        private readonly IResourceViewIndex _resourceViewIndex;

        public ConsumerViewCompatibility(IResourceViewIndex resourceViewIndex)
        {
            _resourceViewIndex = resourceViewIndex;
        }

        public bool IsSupported(ResourceProperties resourceProperties) =>
            _resourceViewIndex[resourceProperties.ResourceType].ConsumerViewSupported;
    }
}
