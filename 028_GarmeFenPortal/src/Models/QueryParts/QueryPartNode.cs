using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// One query part in a summary: its caption, type, unique name (or a tooltip) and icon, with the
/// summary of what it holds as children.
/// </summary>
[UsedInTypeScript]
public class QueryPartNode : CompositeNode
{
    public QueryPartNode(string caption, string typeName, string uniqueName, string iconClass)
        : this(caption, typeName, uniqueName, iconClass, Enumerable.Empty<ISummaryNode>())
    {
    }

    public QueryPartNode(string caption, string typeName, string uniqueName, string iconClass, IEnumerable<ISummaryNode> children)
        : base(children)
    {
        Caption = caption;
        TypeName = typeName;
        UniqueName = uniqueName;
        IconClass = iconClass;
    }

    public string Caption { get; }
    public string TypeName { get; }
    public string UniqueName { get; }
    public string IconClass { get; }

    [CustomTypeScriptType("'queryPartNode'")]
    public override string TemplateName => "queryPartNode";

    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        => new QueryPartNode(Caption, TypeName, UniqueName, IconClass, children);

    public override string ToString() => GetType().Name + ": " + Caption;
}
