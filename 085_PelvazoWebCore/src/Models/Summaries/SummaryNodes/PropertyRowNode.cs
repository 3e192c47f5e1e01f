/*
 * Builds a captioned table row that implements ITableRowNode, so it can be handed to TableNode's
 * public constructors. The comparer pairs rows only on an equal caption (Exact) and otherwise
 * returns None.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections.Trees;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class PropertyRowNode : ITableRowNode
    {
        public PropertyRowNode(string caption, IEnumerable<ISummaryNode> children)
        {
            Caption = caption;
            Children = children;
        }

        public PropertyRowNode(string caption, params ISummaryNode[] children) : this(caption, children.AsEnumerable())
        {
        }

        /// <summary>
        /// This is virtual so a subclass can point to another client template.
        /// </summary>
        [CustomTypeScriptType("'propertyRowNode'")] public virtual string TemplateName => "propertyRowNode";

        public string Caption { get; private set; }

        public IEnumerable<ISummaryNode> Children { get; }

        /// <summary>
        /// A subclass that overrides TemplateName must also override this, or the rebuilt node is a
        /// plain PropertyRowNode with the base template.
        /// </summary>
        public virtual ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new PropertyRowNode(Caption, children);
        }

        public override string ToString()
        {
            return GetType().Name + ": " + Caption;
        }
    }

    public class PropertyRowNodeComparer : SummaryNodeComparer<PropertyRowNode>
    {
        public override MatchConfidence IsMatch(PropertyRowNode from, PropertyRowNode to)
        {
            if (from.Caption == to.Caption)
            {
                return MatchConfidence.Exact;
            }

            return MatchConfidence.None;
        }
    }
}
