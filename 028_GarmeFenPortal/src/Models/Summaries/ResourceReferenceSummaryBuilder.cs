/*
 * Builds the summary node for one referenced resource, computing its absolute path, its path
 * relative to the referencing resource, its localized type name and its icon URL. The returned
 * sequence holds exactly one node.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries;

public class ResourceReferenceSummaryBuilder : IResourceReferenceSummaryBuilder
{
    private readonly IResourceIconProvider iconProvider;
    private readonly IResourceReferencePathBuilder pathBuilder;

    public ResourceReferenceSummaryBuilder(
        IResourceIconProvider iconProvider,
        IResourceReferencePathBuilder pathBuilder
    )
    {
        this.iconProvider = iconProvider;
        this.pathBuilder = pathBuilder;
    }

    public IEnumerable<ISummaryNode> Build(ResourceProperties referencingResource, IResourceReference item)
    {
        string absolutePath = pathBuilder.GetAbsolutePath(item);
        string collapsedRelativePath = pathBuilder.GetCollapsedRelativePath(
            referencingResource,
            item
        );
        string typeName = ResourceTypeManager.GetLocalizedResourceTypeName(item.ResourceTypeName);
        string iconUrl = iconProvider.GetIconUrl(item.ResourceProperties);

        // A missing name becomes a null Name on the node, and the comparer then sees two nameless
        // references as having equal names.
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
