using AxisIndex = Pelvazo.CubeModel.AxisIndex;
using System.Collections.Generic;
using GarmeFen.Resources.Charts;
using Pelvazo.CubeModel;
using Pelvazo.Helpers;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    public interface ICellSetSnapshot : ICellSetResults
    {
        string ResourceName { get; }

        /// <summary>
        /// Tells which axis, X or Y, the major tuples lie on.
        /// </summary>
        AxisIndex MajorAxis { get; }
        IEnumerable<Collections.Trees.NTreeNode<PartialTupleTreeNodeInfo>> RowHierarchies { get; }
        IEnumerable<Collections.Trees.NTreeNode<PartialTupleTreeNodeInfo>> VisibleColumnNodes { get; }
        IEnumerable<Collections.Trees.NTreeNode<PartialTupleTreeNodeInfo>> VisibleRowNodes { get; }
        AxisIndex MinorAxis { get; }
        /// <summary>
        /// The size of the whole cell set, not only the visible nodes.
        /// </summary>
        Size FullCellSetSize { get; }

        string GetHierarchyCaption(string hierarchyUniqueName);
        IFormattedCell CellByMajorMinor(IPelvazoTuple majorTuple, IPelvazoTuple minorTuple);

        IPelvazoTuple GetTuple(TupleHash tupleHash);

        /// <summary>
        /// Resolves a hash to a selection; the overload below resolves a selection to its tree
        /// node.
        /// </summary>
        NodeSelection FindNode(NodeAddressHash nodeHash);
        Collections.Trees.NTreeNode<PartialTupleTreeNodeInfo> FindNode(NodeSelection nodeSelection);
        /// <summary>
        /// A cell is found from two node hashes.
        /// </summary>
        CellSelection FindCell(NodeAddressHash nodeHash1, NodeAddressHash nodeHash2);

        IPelvazoMember GetMember(NodeMemberHash memberHash);
    }

    public interface ICellSetSnapshotProvider
    {
        ICellSetSnapshot GetSnapshot();
    }
}
