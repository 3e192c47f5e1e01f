/*
 * Null-object ICellSetSnapshot for when no cell set exists. Every tree, node list and cell list is
 * empty, the size is zero by zero, and every lookup returns null. Each property getter allocates a
 * fresh empty object per read, while the static Instance gives one shared snapshot.
 */
using System.Collections.Generic;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Helpers;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    public class NullCellSetSnapshot : ICellSetSnapshot
    {
        public ICellSetTree MajorTree => new CellSetTree(new ICellSetNode[0]);
        public ICellSetTree MinorTree => new CellSetTree(new ICellSetNode[0]);

        public IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> RowHierarchies =>
            new NTreeNode<PartialTupleTreeNodeInfo>[0];

        public IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> VisibleColumnNodes =>
            new NTreeNode<PartialTupleTreeNodeInfo>[0];

        public IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> VisibleRowNodes =>
            new NTreeNode<PartialTupleTreeNodeInfo>[0];

        public Size FullCellSetSize => new Size(0, 0);
        public IReadOnlyList<IAddressedCell> Cells => new List<IAddressedCell>();

        /// <summary>
        /// The lookup methods all return null whatever their arguments, so callers must check for
        /// null rather than expect an exception.
        /// </summary>
        public IFormattedCell CellByMajorMinor(IPelvazoTuple majorTuple, IPelvazoTuple minorTuple)
        {
            return null;
        }

        public IPelvazoTuple GetTuple(TupleHash tupleHash)
        {
            return null;
        }

        public NodeSelection FindNode(NodeAddressHash nodeHash)
        {
            return null;
        }

        public NTreeNode<PartialTupleTreeNodeInfo> FindNode(NodeSelection nodeSelection)
        {
            return null;
        }

        public CellSelection FindCell(NodeAddressHash nodeHash1, NodeAddressHash nodeHash2)
        {
            return null;
        }

        public IPelvazoMember GetMember(NodeMemberHash memberHash)
        {
            return null;
        }

        public string GetHierarchyCaption(string hierarchyUniqueName)
        {
            return null;
        }

        /// <summary>
        /// ResourceName is a non-null empty string, and the axes are fixed with X as major and Y as
        /// minor.
        /// </summary>
        public string ResourceName => string.Empty;
        public AxisIndex MajorAxis => AxisIndex.XAxis;
        public AxisIndex MinorAxis => AxisIndex.YAxis;

        /// <summary>
        /// Although declared after the members, this is a static field initialized once when the
        /// type is first used. The class holds no state, so one instance serves all callers.
        /// </summary>
        public static readonly ICellSetSnapshot Instance = new NullCellSetSnapshot();
    }
}
