using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// A clause's operator (e.g. "=", "in") in a filter or relationship clause summary; a value node compared by
/// ExpressionOperatorNodeComparer. Written from its callers (the clause group summary builders).
/// </summary>
[UsedInTypeScript]
public class ExpressionOperatorNode : ValueNode
{
    public ExpressionOperatorNode(string value) : base(value)
    {
    }

    [CustomTypeScriptType("'expressionOperatorNode'")]
    public override string TemplateName => "expressionOperatorNode";
}
