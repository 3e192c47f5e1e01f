/*
 * Decides whether a node counts as an inline child. A node that implements IInlineChildrenNode
 * reports its own AreChildrenInline flag; any other node is judged by a None check over its
 * Children.
 */
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    public static class InlineChildrenNodeExtensions
    {
        public static bool IsInlineChild(this ISummaryNode node)
        {
            if (node is IInlineChildrenNode categoryNode)
            {
                return categoryNode.AreChildrenInline;
            }

            return node.Children.None();
        }
    }

}
