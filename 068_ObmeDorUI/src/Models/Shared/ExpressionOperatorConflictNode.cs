using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// Conflicting versions of a clause's operator, one value per version (ExpressionOperatorNodeComparer makes it).
/// </summary>
[UsedInTypeScript]
public class ExpressionOperatorConflictNode : ValueConflictNode
{
    public ExpressionOperatorConflictNode(IReadOnlyCollection<string> versions) : base(versions)
    {
    }

    [CustomTypeScriptType("'expressionOperatorConflictNode'")]
    public override string TemplateName => "expressionOperatorConflictNode";

    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new ExpressionOperatorConflictNode(Versions);
}
