using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// One clause of a filter, relationship or source filter in a summary: its left operand, its
/// operator and its right operand, in that order.
/// </summary>
[UsedInTypeScript]
public class ClauseNode : CompositeNode
{
    public ClauseNode(ClauseOperandNode left, ExpressionOperatorNode expressionOperator, ClauseOperandNode right)
        : this(new ISummaryNode[] { left, expressionOperator, right })
    {
    }

    private ClauseNode(IEnumerable<ISummaryNode> children) : base(children.ToList())
    {
    }

    [CustomTypeScriptType("'clauseNode'")]
    public override string TemplateName => "clauseNode";

    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new ClauseNode(children);
}
