/*
 * Exposes a partial-tuple tree node through the ICellSetNode view, reading values from the wrapped
 * node on each access. Member-based properties fall back to null, -1 or NodeMemberHash.Identity
 * when the value has no member. Children wraps each child in a new CellSetNode as it is
 * enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.XpressionGrid
{
    public class CellSetNode : ICellSetNode, ITreeNode<ICellSetNode>
    {
        private NTreeNode<PartialTupleTreeNodeInfo> _node;

        public CellSetNode(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            _node = node;
        }

        private PartialTupleTreeNodeInfo NodeValue
        {
            get { return _node.NodeValue; }
        }

        public IPelvazoMember Member
        {
            get
            {
                if (!NodeValue.HasMember)
                    return null;

                return NodeValue.Member;
            }
        }

        public IPelvazoTuple Tuple
        {
            get { return NodeValue.Address.Tuple; }
        }

        public int LNum
        {
            get
            {
                if (!NodeValue.HasMember)
                    return -1;

                return NodeValue.Member.LNum;
            }
        }

        /// <summary>
        /// Leaf means the value's ExpandableState is NoExpand, not that the tree node has no
        /// children.
        /// </summary>
        public bool IsLeafMember
        {
            get { return NodeValue.ExpandableState == ExpandableState.NoExpand; }
        }

        public bool IsBlank
        {
            get { return NodeValue.IsBlank; }
        }

        public bool IsSummary
        {
            get { return NodeValue.IsSummary; }
        }

        public bool IsAggregate
        {
            get { return _node.IsAggregate(); }
        }

        public string Caption
        {
            get { return NodeValue.Caption; }
        }

        public DateTime? Date
        {
            get { return NodeValue.Date; }
        }

        public NodeMemberHash MemberHash
        {
            get
            {
                if (!NodeValue.HasMember)
                    return NodeMemberHash.Identity;

                // Pairs the member's Hash with the node's aggregate flag rather than using the
                // member hash alone.
                return new NodeMemberHash(NodeValue.Member.Hash, _node.IsAggregate());
            }
        }

        public IEnumerable<ICellSetNode> Children
        {
            // Wrappers are made lazily and anew on each enumeration, so two passes give different
            // instances over the same tree nodes.
            get { return _node.Children.Select(c => new CellSetNode(c)); }
        }

        public string Hierarchy
        {
            get
            {
                if (!NodeValue.HasMember)
                    return null;

                return NodeValue.Member.Hierarchy;
            }
        }
    }
}
