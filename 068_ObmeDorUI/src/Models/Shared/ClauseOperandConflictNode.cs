/*
 * Summary conflict node for clause operands. It holds the conflicting versions, passes null as the
 * base constructor's second argument, and names its template for the TypeScript client.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

[UsedInTypeScript]
public class ClauseOperandConflictNode : ConflictNode<ClauseOperandNodeInfo>
{
    public ClauseOperandConflictNode(IReadOnlyCollection<ClauseOperandNodeInfo> versions) : base(versions, null)
    {
    }

    [CustomTypeScriptType("'clauseOperandConflictNode'")]
    public override string TemplateName => "clauseOperandConflictNode";

    /// <summary>
    /// The given children are ignored: the result is a new node with the same versions.
    /// </summary>
    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
    {
        return new ClauseOperandConflictNode(Versions);
    }
}
