/*
 * Wraps an existing cell-set node but replaces its children with a supplied sequence. Every other
 * property is read through to the wrapped node each time it is asked for, so later changes in that
 * node show up here.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.Charts
{
    public class MergedNode
        : ICellSetNode
    {
        private ICellSetNode _node;

        public MergedNode(ICellSetNode node, IEnumerable<ICellSetNode> children)
        {
            _node = node;
            // The sequence is stored as given, not copied, so a lazy sequence is evaluated again
            // on each enumeration.
            Children = children;
        }

        public IEnumerable<ICellSetNode> Children { get; }
        public IPelvazoMember Member => _node.Member;
        public IPelvazoTuple Tuple => _node.Tuple;
        public string Hierarchy => _node.Hierarchy;
        public int LNum => _node.LNum;
        public bool IsLeafMember => _node.IsLeafMember;
        public bool IsBlank => _node.IsBlank;
        public bool IsSummary => _node.IsSummary;
        public bool IsAggregate => _node.IsAggregate;
        public string Caption => _node.Caption;
        public DateTime? Date => _node.Date;
        public NodeMemberHash MemberHash => _node.MemberHash;
    }
}
