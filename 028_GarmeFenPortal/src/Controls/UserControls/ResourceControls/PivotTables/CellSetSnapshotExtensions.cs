using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    /// <summary>
    /// CellSetSnapshot extension functions.
    /// </summary>
    public static class CellSetSnapshotExtensions
    {
        /// <summary>
        /// Finds the header node in a <paramref name="snapshot"/> for a <paramref name="header"/>.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot to look in.</param>
        /// <param name="header">The header to look for.</param>
        /// <returns>The header node.</returns>
        public static NTreeNode<PartialTupleTreeNodeInfo> FindHeaderNode(this ICellSetSnapshot snapshot, ClientHeader header)
        {
            // A null header is a caller error, but a null snapshot just means there is nothing to
            // search yet.
            if (header == null)
            {
                throw new ArgumentNullException(nameof(header));
            }

            if (snapshot == null)
            {
                return null;
            }

            // Picks which tree to search from the header type: visible columns, visible rows, or
            // row hierarchies. MinIndex is the first leaf the header spans.
            return FindMemberInTree(
                header.SwitchOnType<IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>>>(snapshot.VisibleColumnNodes, snapshot.VisibleRowNodes, snapshot.RowHierarchies),
                header.MinIndex,
                header.NodeLevel);
        }

        /// <summary>
        /// Finds a header address in a <paramref name="snapshot"/> for a <paramref name="header"/>.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot to look in.</param>
        /// <param name="header">The header to look for.</param>
        /// <returns>The header address.</returns>
        public static NodeAddress FindHeaderAddress(this CellSetSnapshot snapshot, ClientHeader header)
        {
            if (header == null)
            {
                throw new ArgumentNullException(nameof(header));
            }

            // Null-snapshot handling comes from FindHeaderNode, which returns null in that case
            // instead of throwing.
            var node = FindHeaderNode(snapshot, header);
            if (node == null)
            {
                return null;
            }

            return node.NodeValue.Address;
        }

        /// <summary>
        /// Finds a node in a tree.
        /// Works just like NTreeNode.FindByIndex, but it can handle running out of bounds (returning null)
        /// and never finds a null node.
        /// </summary>
        /// <param name="visibleLeafNodes">Visible filterd leaf nodes.</param>
        /// <param name="leafIndex">The leaf node index.</param>
        /// <param name="level">The level of the node to find.</param>
        /// <returns>The node found.</returns>
        private static NTreeNode<PartialTupleTreeNodeInfo> FindMemberInTree(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> visibleLeafNodes, int leafIndex, int level)
        {
            if (visibleLeafNodes == null)
            {
                throw new ArgumentNullException(nameof(visibleLeafNodes));
            }

            if (leafIndex < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(leafIndex), "leafIndex must be >= 0");
            }

            if (level < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(level), "level must be >= 0");
            }

            // An index past the end yields null instead of throwing, so headers outside the
            // visible range are simply not found.
            var node = visibleLeafNodes.ElementAtOrDefault(leafIndex);
            // A leaf shallower than the requested level has no ancestor at that level.
            if (node == null || node.Level < level)
            {
                return null;
            }

            // Walks up from the leaf to the ancestor at the requested level. A leaf at level 3
            // with level 1 asked for takes two steps.
            while (node.Level > level)
            {
                node = node.Parent;
            }

            return node;
        }

        /// <summary>
        /// Find the column node associated with the column of a client cell.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot to look in.</param>
        /// <param name="cell">The client cell whose column we're looking for.</param>
        /// <returns>The column node associated with the cell's column.</returns>
        public static NTreeNode<PartialTupleTreeNodeInfo> FindColumnNode(this CellSetSnapshot snapshot, ClientCell cell)
        {
            // Returns null when the cell's column lies beyond the visible columns.
            return snapshot.VisibleColumnNodes.ElementAtOrDefault(cell.Col);
        }

        /// <summary>
        /// Find the row node associated with the row of a client cell.
        /// </summary>
        /// <param name="snapshot">The cell set snapshot to look in.</param>
        /// <param name="cell">The client cell whose row we're looking for.</param>
        /// <returns>The row node associated with the cell's row.</returns>
        public static NTreeNode<PartialTupleTreeNodeInfo> FindRowNode(this CellSetSnapshot snapshot, ClientCell cell)
        {
            // Returns null when the cell's row lies beyond the visible rows.
            return snapshot.VisibleRowNodes.ElementAtOrDefault(cell.Row);
        }

        /// <summary>
        /// Finds the cell address for annotations/inline kpis.
        /// </summary>
        /// <param name="snapshot">The snapshot.</param>
        /// <param name="cell">The client cell.</param>
        /// <returns>The calculated CellAddress.</returns>
        public static CellAddress FindCellAddressForAnnotationOrInlineKpi(this CellSetSnapshot snapshot, ClientCell cell)
        {
            var tuple = FindCellTupleForAnnotationOrInlineKpi(snapshot, cell);
            if (tuple == null)
            {
                return null;
            }

            return new CellAddress(tuple);
        }

        private static PelvazoTuple FindCellTupleForAnnotationOrInlineKpi(this CellSetSnapshot snapshot, ClientCell cell)
        {
            if (snapshot == null)
            {
                return null;
            }

            var colNode = FindColumnNode(snapshot, cell);
            var rowNode = FindRowNode(snapshot, cell);
            // If either node is out of range, the result is null rather than a partial tuple.
            if (colNode != null && rowNode != null)
            {
                return BuildCellTupleForAnnotationOrInlineKpi(snapshot, colNode.NodeValue.Address.Tuple, rowNode.NodeValue.Address.Tuple);
            }

            return null;
        }

        /// <summary>
        /// Builds a cell tuple by combining a column tuple and a row tuple. Does not follow the retrictions for measures and named sets
        /// that the query does. Used when calculating values for annotations or inline kpis, since you are allowed to annotate cells
        /// where the column or row is a member in a named set, and you're allowed to add inline kpis to cells where
        /// the column or row contains the [Measures] dimension.
        /// </summary>
        /// <param name="snapshot">The snapshot.</param>
        /// <param name="colTuple">The column tuple.</param>
        /// <param name="rowTuple">The row tuple.</param>
        /// <returns>The cell tuple.</returns>
        public static PelvazoTuple BuildCellTupleForAnnotationOrInlineKpi(this CellSetSnapshot snapshot, IPelvazoTuple colTuple, IPelvazoTuple rowTuple)
        {
            // The true argument is what drops the query's measure and named-set restrictions, as
            // described in the summary.
            return snapshot.BuildCellTuple(colTuple, rowTuple, true);
        }

        /// <summary>
        /// Builds a cell address by combining a column node and a row node. Does not follow the retrictions for measures and named sets
        /// that the query does. Used when calculating values for annotations or inline kpis, since you are allowed to annotate cells
        /// where the column or row is a member in a named set, and you're allowed to add inline kpis to cells where
        /// the column or row contains the [Measures] dimension.
        /// </summary>
        /// <param name="snapshot">The snapshot.</param>
        /// <param name="colNode">The column node.</param>
        /// <param name="rowNode">The row node.</param>
        /// <returns>The cell address.</returns>
        public static CellAddress BuildCellAddressForAnnotationOrInlineKpi(this CellSetSnapshot snapshot, NTreeNode<PartialTupleTreeNodeInfo> colNode, NTreeNode<PartialTupleTreeNodeInfo> rowNode)
        {
            return new CellAddress(BuildCellTupleForAnnotationOrInlineKpi(snapshot, colNode.NodeValue.Address.Tuple, rowNode.NodeValue.Address.Tuple));
        }
    }
}
