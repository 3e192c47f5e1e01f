using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// One field of a template (or of a query: measure group, axis) with the summary of the query
/// parts it holds as children.
/// </summary>
[UsedInTypeScript]
public class TemplateFieldNode : ISummaryNode
{
    public TemplateFieldNode(string caption, IEnumerable<ISummaryNode> children)
    {
        Caption = caption;
        Children = children;
    }

    public TemplateFieldNode(string caption, params ISummaryNode[] children) : this(caption, children.AsEnumerable())
    {
    }

    public string Caption { get; }

    public IEnumerable<ISummaryNode> Children { get; }

    [CustomTypeScriptType("'templateFieldNode'")]
    public string TemplateName => "templateFieldNode";

    public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new TemplateFieldNode(Caption, children);

    public override string ToString() => GetType().Name + ": " + Caption;
}
