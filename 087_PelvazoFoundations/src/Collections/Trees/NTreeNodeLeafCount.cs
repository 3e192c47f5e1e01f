using System;
using System.Linq;

namespace Pelvazo.Collections.Trees
{
    public static class NTreeNodeLeafCount
    {
        /// <summary>How many leaves lie under the node (1 for a leaf itself): the width it takes on an axis (030's CellSetResource).</summary>
        public static int GetCountOfLeafNodesBelowMe<T>(this NTreeNode<T> node) where T : ICloneable =>
            NTree<T>.ScanLeafNodesOnly(node).Count();
    }
}
