/*
 * Wraps a fixed array of children in a node rendered with the 'indentedNode' template. Its
 * comparer returns Candidate for any pair, since the node has no caption or key to tell one
 * instance from another.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections.Trees;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class IndentedNode : ISummaryNode
    {
        private readonly IEnumerable<ISummaryNode> _children;

        public IndentedNode(params ISummaryNode[] children)
        {
            _children = children;
        }

        public IEnumerable<ISummaryNode> Children => _children;

        [CustomTypeScriptType("'indentedNode'")] public string TemplateName => "indentedNode";

        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            // ToArray takes a snapshot of the incoming sequence, because the node keeps only an
            // array built through the params constructor.
            return new IndentedNode(children.ToArray());
        }

        public override string ToString()
        {
            return GetType().Name + ": [" + Children.Select(c => c.ToString()).Join(",") + "]";
        }
    }

    public class IndentedNodeComparer : SummaryNodeComparer<IndentedNode>
    {
        public override MatchConfidence IsMatch(IndentedNode from, IndentedNode to)
        {
            return MatchConfidence.Candidate;
        }
    }
}
