/*
 * Decides how column nodes from two or three summary versions are paired and shown when they
 * differ or conflict.
 */
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline.Summary.DiffView;

public class ColumnNodeComparer : ISummaryNodeComparer<ColumnNode>
{
    /// <summary>
    /// A shared id is an exact match. Otherwise, a shared caption or a shared database name makes
    /// the nodes a candidate match, so a column renamed in only one of the two still pairs.
    /// </summary>
    public MatchConfidence IsMatch(ColumnNode from, ColumnNode to)
    {
        if (from.Id == to.Id) return MatchConfidence.Exact;
        if (from.Caption == to.Caption || from.DatabaseName == to.DatabaseName) return MatchConfidence.Candidate;
        return MatchConfidence.None;
    }

    /// <summary>
    /// Only the caption is compared, so a change in database name alone does not mark a matched
    /// pair as different.
    /// </summary>
    public bool AreSame(ColumnNode from, ColumnNode to)
    {
        return from.Caption == to.Caption;
    }

    public bool AreChildrenOrdered(ColumnNode node)
    {
        return false;
    }

    /// <summary>
    /// Children are unordered and compared one by one.
    /// </summary>
    public CompareChildren ChildComparison(ColumnNode node)
    {
        return CompareChildren.Individually;
    }

    public IDifferenceDisplayNode CreateDifferenceNode(ColumnNode @from, ColumnNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
    {
        return new CollectionItemRowDiffNode(@from.Caption, to.Caption, comparedChildren);
    }

    public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ColumnNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
    {
        // A version may be null, and it then gives a null caption in the list.
        return new CollectionItemRowConflictNode(versions.Select(v => v?.Caption).ToList(), comparedChildren);
    }
}
