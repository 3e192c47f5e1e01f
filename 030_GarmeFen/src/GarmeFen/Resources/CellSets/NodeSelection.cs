using System;
using System.Linq;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// A header node picked in one of the snapshot trees, with answers that depend on which tree it
    /// came from.
    /// </summary>
    public class NodeSelection
    {
        public NodeSelection(INodeAddress address, SnapshotTree tree)
        {
            Address = address;
            Tree = tree;
        }

        public INodeAddress Address { get; }
        public SnapshotTree Tree { get; }

        /// <summary>
        /// Row nodes are formatted through a fresh NodeAddress made from the tuple with the flag
        /// set to true; nodes in other trees use their own address (a NodeAddress, the only kind; the
        /// appearance's style dictionaries are keyed by it). The cast to PelvazoTuple fails if
        /// the tuple is another IPelvazoTuple type.
        /// </summary>
        public NodeAddress FormattingAddress
        {
            get
            {
                if (Tree == SnapshotTree.Rows)
                {
                    return new NodeAddress((PelvazoTuple)Address.Tuple, true);
                }
                return (NodeAddress)Address;
            }
        }

        public bool IsColumnNode => Tree == SnapshotTree.Columns;
        public bool IsRowNode => Tree == SnapshotTree.Rows;
        public bool IsHierarchyHeaderNode => Tree == SnapshotTree.RowHierarchies;

        public AxisIndex AxisIndex => Tree.GetAxisIndex();
        /// <summary>
        /// The node's member is the last one in its tuple; an empty tuple makes Last throw.
        /// </summary>
        public IPelvazoMember NodeMember => Address.Tuple.Members.Last();
        public bool IsBlank => PartialTupleTreeNodeInfo.IsBlankMember(NodeMember.UniqueName);
        public bool IsPlaceholder => PartialTupleTreeNodeInfo.IsPlaceholderMember(NodeMember);

        /// <summary>
        /// Picks the value matching this node's tree. Any tree but Columns, Rows or RowHierarchies
        /// throws.
        /// </summary>
        public T SwitchOnTree<T>(T column, T row, T hierarchy)
        {
            if (IsColumnNode)
            {
                return column;
            }
            if (IsRowNode)
            {
                return row;
            }
            if (IsHierarchyHeaderNode)
            {
                return hierarchy;
            }
            throw new InvalidOperationException("Trying to switch on unknown header type.");
        }
    }
}
