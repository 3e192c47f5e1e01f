/*
 * Produces the child nodes of a dimension tree node, named by a specifier, for a given search
 * text.
 */
using System.Collections.Generic;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    public interface IDimensionTreeChildrenFactory
    {
        IEnumerable<DimensionTreeNode> Children(IDimensionTreeNodeSpecifier parentId, string searchText);
    }
}
