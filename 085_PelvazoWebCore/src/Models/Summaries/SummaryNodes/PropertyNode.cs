/*
 * Presents a caption with child nodes as its value. PropertyNodeComparer pairs two property nodes
 * only on an equal caption (Exact) and otherwise returns None. WithChildren keeps the caption, so
 * a rebuilt node stays matchable to the one it came from.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections.Trees;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class PropertyNode : ISummaryNode
    {
        public PropertyNode(string caption, IEnumerable<ISummaryNode> children)
        {
            Caption = caption;
            Children = children;
        }

        /// <summary>
        /// The params overload forwards to the sequence constructor, so new PropertyNode("Name",
        /// child) and a list of children build the same node.
        /// </summary>
        public PropertyNode(string caption, params ISummaryNode[] children) : this(caption, children.AsEnumerable())
        {
        }

        [CustomTypeScriptType("'propertyNode'")]
        public string TemplateName => "propertyNode";


        public string Caption { get; }

        public IEnumerable<ISummaryNode> Children { get; }

        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new PropertyNode(Caption, children);
        }

        public override string ToString()
        {
            return GetType().Name + ": " + Caption;
        }
    }

    public class PropertyNodeComparer : SummaryNodeComparer<PropertyNode>
    {
        public override MatchConfidence IsMatch(PropertyNode from, PropertyNode to)
        {
            // The comparison is ordinal and case-sensitive, so "Size" against "size" returns None.
            if (from.Caption == to.Caption)
            {
                return MatchConfidence.Exact;
            }

            return MatchConfidence.None;
        }
    }
}
