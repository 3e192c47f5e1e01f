/*
 * Groups child summary nodes under a caption. Its comparer pairs two categories only by caption:
 * equal captions give Exact and anything else gives None. WithChildren rebuilds the node with the
 * same caption, so the rebuilt node still matches the original.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class CategoryNode : ISummaryNode
    {
        public CategoryNode(string caption, IEnumerable<ISummaryNode> children)
        {
            // The sequence is stored as given, not materialized, so a lazy sequence is enumerated
            // again on every read of Children.
            Children = children;
            Caption = caption;
        }

        public CategoryNode(string caption, params ISummaryNode[] children) : this(caption, children.AsEnumerable())
        {
        }

        [CustomTypeScriptType("'categoryNode'")] public string TemplateName => "categoryNode";


        public IEnumerable<ISummaryNode> Children { get; }

        public string Caption { get; private set; }

        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new CategoryNode(Caption, children);
        }

        public override string ToString()
        {
            return GetType().Name + ": " + Caption;
        }
    }

    public class CategoryNodeComparer : SummaryNodeComparer<CategoryNode>
    {
        public override MatchConfidence IsMatch(CategoryNode from, CategoryNode to)
        {
            // String == is ordinal and case-sensitive, so "Tables" and "tables" give None.
            if (from.Caption == to.Caption)
            {
                return MatchConfidence.Exact;
            }

            return MatchConfidence.None;
        }
    }
}
