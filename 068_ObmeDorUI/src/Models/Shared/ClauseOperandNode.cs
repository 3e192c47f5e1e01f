using Pelvazo.Attributes;
using ObmeDor.UI.Models.Step.Filter;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// One side of a clause (a column, a literal, a parameter, or empty) in a filter or relationship clause summary.
/// Written from its callers (the clause group summary builders and IClauseExpressionSummarizer).
/// </summary>
[UsedInTypeScript]
public class ClauseOperandNode : ValueNode
{
    public ClauseOperandNode(string value, ClauseExpressionType type) : base(value)
    {
        Type = type;
    }

    public ClauseExpressionType Type { get; }

    [CustomTypeScriptType("'clauseOperandNode'")]
    public override string TemplateName => "clauseOperandNode";
}
