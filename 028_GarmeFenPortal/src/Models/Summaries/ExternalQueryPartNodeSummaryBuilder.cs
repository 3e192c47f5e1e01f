/*
 * Turns one referenced resource inside an external query part into summary nodes, always yielding
 * exactly one ResourceReferenceNode. The injected path builder supplies the item's absolute path
 * and its path relative to the resource the query belongs to, and the icon provider maps the
 * item's properties to an icon URL.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models.QueryParts;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries
{
    public class ExternalQueryPartNodeSummaryBuilder
        : IExternalQueryPartNodeSummaryBuilder
    {
        private IResourceReferencePathBuilder _pathBuilder;
        private IResourceIconProvider _iconProvider;

        public ExternalQueryPartNodeSummaryBuilder(
            IResourceReferencePathBuilder pathBuilder,
            IResourceIconProvider iconProvider)
        {
            _pathBuilder = pathBuilder;
            _iconProvider = iconProvider;
        }

        public IEnumerable<ISummaryNode> Build(
            IQueryPartInfoProvider infoProvider,
            IExternalQueryPartContainer queryPart,
            IResourceReference item)
        {
            var absolutePath = _pathBuilder.GetAbsolutePath(item);
            // The relative path starts from the resource described by infoProvider, so the same
            // item can collapse differently depending on which resource references it.
            var collapsedRelativePath = _pathBuilder.GetCollapsedRelativePath(infoProvider.ResourceProperties, item);

            var typeName = queryPart.LocalizedResourceTypeName;
            var iconUrl = _iconProvider.GetIconUrl(item.ResourceProperties);
            yield return new ResourceReferenceNode(
                item.Id,
                item.Name?.Value,
                absolutePath,
                collapsedRelativePath,
                typeName,
                iconUrl
            );
        }
    }
}
