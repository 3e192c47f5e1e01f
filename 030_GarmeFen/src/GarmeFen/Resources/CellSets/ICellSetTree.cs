/*
 * A tree of cell set nodes. Its one addition, IsTimeOnly, is a check over the whole tree rather
 * than a single node.
 */
using Pelvazo.Collections.Trees;

namespace GarmeFen.Resources.CellSets
{
    public interface ICellSetTree : ITree<ICellSetNode>
    {
        bool IsTimeOnly();
    }
}
