/*
 * Turns compared expression operator nodes into display nodes: a difference from the two values,
 * or a conflict listing each version's value.
 */
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

public class ExpressionOperatorNodeComparer : ValueNodeComparer<ExpressionOperatorNode>
{
    public override IDifferenceDisplayNode CreateDifferenceNode(ExpressionOperatorNode from, 
        ExpressionOperatorNode to, IReadOnlyCollection<ISummaryNode> comparedChildren) =>
            new ExpressionOperatorDiffNode(from.Value, to.Value);

    /// <summary>
    /// A null version adds a null value instead of throwing, so the list keeps one entry per
    /// version in order.
    /// </summary>
    public override IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ExpressionOperatorNode> versions,
        IReadOnlyCollection<ISummaryNode> comparedChildren) =>
            new ExpressionOperatorConflictNode(versions.Select(v => v?.Value).ToList());
}
