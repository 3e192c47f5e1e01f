/*
 * Compares resource-reference nodes when two summary trees are matched. The same resource id is an
 * exact match, while different ids still count as a candidate when name, type name and collapsed
 * relative path all agree. Children are unordered and compared individually, though these nodes
 * never have any.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries;

public class ResourceReferenceNodeComparer : ISummaryNodeComparer<ResourceReferenceNode>
{
    public MatchConfidence IsMatch(ResourceReferenceNode from, ResourceReferenceNode to)
    {
        if (from.ResourceId != to.ResourceId)
        {
            return HaveSameRelativePath(from, to)
                ? MatchConfidence.Candidate
                : MatchConfidence.None;
        }

        return MatchConfidence.Exact;
    }

    /// <summary>
    /// Matched nodes count as unchanged only when name, type and relative path agree, so a renamed
    /// resource with the same id shows as a difference.
    /// </summary>
    public bool AreSame(ResourceReferenceNode from, ResourceReferenceNode to)
    {
        return HaveSameRelativePath(from, to);
    }

    /// <summary>
    /// Resource id, absolute path and icon URL play no part in this check.
    /// </summary>
    private static bool HaveSameRelativePath(ResourceReferenceNode from, ResourceReferenceNode to)
    {
        return from.Name == to.Name
            && from.TypeName == to.TypeName
            && from.CollapsedRelativePath == to.CollapsedRelativePath;
    }

    public bool AreChildrenOrdered(ResourceReferenceNode node) => false;

    public CompareChildren ChildComparison(ResourceReferenceNode node) => CompareChildren.Individually;

    public IDifferenceDisplayNode CreateDifferenceNode(
        ResourceReferenceNode from,
        ResourceReferenceNode to,
        IReadOnlyCollection<ISummaryNode> comparedChildren
    )
    {
        return new ResourceReferenceDiffNode(from, to);
    }

    public IConflictDisplayNode CreateConflictNode(
        IReadOnlyCollection<ResourceReferenceNode> versions,
        IReadOnlyCollection<ISummaryNode> comparedChildren
    )
    {
        return new ResourceReferenceConflictNode(versions);
    }
}
