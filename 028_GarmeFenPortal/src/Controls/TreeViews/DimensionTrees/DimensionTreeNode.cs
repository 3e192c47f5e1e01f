/*
 * Tree node type for dimension trees that adds nothing to TreeViewNode.
 */
using System.Web;
using Pelvazo.Web.Core.Controls.TreeViews;

namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees
{
    public class DimensionTreeNode : TreeViewNode
    {
    }
}
