/*
 * Wraps one summary node together with a flag telling whether it has differences. The wrapped node
 * is reported as the only child, and whether children are inline follows that node. Rebuilding
 * through WithChildren keeps the flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries;

// Wraps a child node with a 'hasDifferences' boolean visible to the UI template.
[UsedInTypeScript]
public class HasDifferencesMarkerNode : IDifferenceDisplayNode, IInlineChildrenNode
{
    public bool HasDifferences { get; }

    /// <summary>
    /// Left out of JSON output, while Children still yields this same node.
    /// </summary>
    [JsonIgnore]
    public ISummaryNode Node { get; private set; }

    public HasDifferencesMarkerNode(ISummaryNode node, bool hasDifferences)
    {
        HasDifferences = hasDifferences;
        Node = node;
    }

    public IEnumerable<ISummaryNode> Children
    {
        get { yield return Node; }
    }

    [CustomTypeScriptType("'hasDifferencesMarkerNode'")]
    public virtual string TemplateName => "hasDifferencesMarkerNode";

    /// <summary>
    /// Delegates to the wrapped node, so the wrapper never changes inline layout.
    /// </summary>
    public bool AreChildrenInline => Node.IsInlineChild();

    /// <summary>
    /// Single throws unless exactly one child is supplied, which keeps the one-child shape.
    /// </summary>
    public virtual ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) =>
        new HasDifferencesMarkerNode(System.Linq.Enumerable.Single(children), HasDifferences);
}
