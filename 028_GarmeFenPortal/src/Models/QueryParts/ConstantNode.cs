/*
 * Defines the summary node used for constant values inside query parts, plus the comparer that
 * produces its difference and conflict displays. Differences compare the two constants' Value
 * strings.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

[UsedInTypeScript]
public class ConstantNode : ValueNode
{
    public ConstantNode(string value) : base(value) { }

    /// <summary>
    /// The TypeScript type is pinned to the same literal that TemplateName returns, so the client
    /// template and this override must be renamed together.
    /// </summary>
    [CustomTypeScriptType("'queryPartConstantNode'")]
    public override string TemplateName => "queryPartConstantNode";
}

public class ConstantNodeComparer : ValueNodeComparer<ConstantNode>
{
    public override IDifferenceDisplayNode CreateDifferenceNode(ConstantNode from, ConstantNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
        => new ValueDiffNode(from.Value, to.Value);

    public override IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ConstantNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
        => new ConflictNode<ConstantNode>(versions, null);
}
