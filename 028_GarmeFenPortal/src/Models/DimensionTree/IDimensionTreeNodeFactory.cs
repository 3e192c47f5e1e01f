/*
 * Creates one dimension tree node from its specifier.
 */
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    public interface IDimensionTreeNodeFactory
    {
        DimensionTreeNode CreateNode(IDimensionTreeNodeSpecifier id);
    }
}
