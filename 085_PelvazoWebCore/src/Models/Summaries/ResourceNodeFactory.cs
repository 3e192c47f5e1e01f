/*
 * Builds a ResourceNode for a resource from its localized type name, an icon URL that the injected
 * icon provider derives from the resource's properties, and its summary nodes. The resource's
 * design-note nodes are placed ahead of the caller's nodes. Autofac registers the class as a
 * single shared IResourceNodeFactory.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    [SingleInstance(As = new Type[] { typeof(IResourceNodeFactory) })]
    public class ResourceNodeFactory
        : IResourceNodeFactory
    {
        private IResourceIconProvider _iconProvider;

        public ResourceNodeFactory(IResourceIconProvider iconProvider)
        {
            _iconProvider = iconProvider;
        }

        public ResourceNode Create(Resource resource, IEnumerable<ISummaryNode> summaryNodes)
        {
            var resourceTypeName = ResourceTypeManager.GetLocalizedResourceTypeName(resource.GetType());

            var iconUrl = _iconProvider.GetIconUrl(resource.Properties);
            // Design notes are added first, so they precede the caller's nodes. The combined list
            // is then exposed read-only, so the node cannot add to or remove from it.
            var additionalSummaryNodes = new List<ISummaryNode>();
            additionalSummaryNodes.AddRange(SummaryNodeHelper.DesignNotes(resource));
            additionalSummaryNodes.AddRange(summaryNodes);
            summaryNodes = additionalSummaryNodes.AsReadOnly();
            return new ResourceNode(resource.Id, resource.Name.Value, resource.Description.Value, resourceTypeName, iconUrl, summaryNodes);
        }
    }
}
