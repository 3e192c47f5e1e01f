using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// The difference between two versions of a clause's operator (ExpressionOperatorNodeComparer makes it).
/// </summary>
[UsedInTypeScript]
public class ExpressionOperatorDiffNode : ValueDiffNode
{
    public ExpressionOperatorDiffNode(string from, string to) : base(from, to)
    {
    }

    [CustomTypeScriptType("'expressionOperatorNode-diff'")]
    public override string TemplateName => "expressionOperatorNode-diff";
}
