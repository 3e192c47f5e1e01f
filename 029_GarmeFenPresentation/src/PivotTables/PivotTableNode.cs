/*
 * Wraps a tree of partial-tuple nodes as a pivot table node tree, adding parent links and layout
 * values such as indents, levels and edge position. Child wrappers are made lazily from the
 * underlying children and each keeps its wrapper parent, so values derived from ancestors recurse
 * up that chain. Most derived values are cached in Lazy fields and computed once per node. A
 * wrapper may hold no underlying node; it then has no children, its flags read false and its texts
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Presentation.PivotTables;

public class PivotTableNode : IPivotTableNode, ITreeNode<IPivotTableNode>
{
    private readonly PivotTableNode _parent;
    private readonly NTreeNode<PartialTupleTreeNodeInfo> _node;
    private readonly Lazy<IEnumerable<IPivotTableNode>> _children;
    private readonly Lazy<NTreeNode<PartialTupleTreeNodeInfo>> _closestNonSpacer;
    private readonly Lazy<bool> _isOnEdge;
    private readonly Lazy<bool> _isUnderSummary;
    private readonly Lazy<int> _indents;
    private readonly Lazy<int> _level;
    private readonly Lazy<int> _hierarchyLevel;

    public PivotTableNode(NTreeNode<PartialTupleTreeNodeInfo> node)
    {
        _node = node;
        _children = new Lazy<IEnumerable<IPivotTableNode>>(GetChildren);
        _closestNonSpacer = new Lazy<NTreeNode<PartialTupleTreeNodeInfo>>(GetClosestNonSpacer);
        _isOnEdge = new Lazy<bool>(GetIsOnEdge);
        _isUnderSummary = new Lazy<bool>(GetIsUnderSummary);
        _indents = new Lazy<int>(GetIndents);
        _level = new Lazy<int>(GetLevel);
        _hierarchyLevel = new Lazy<int>(GetHierarchyLevel);
    }

    /// <summary>
    /// Chains to the public constructor first; the Lazy factories read _parent only when first
    /// evaluated, after it is set here.
    /// </summary>
    private PivotTableNode(PivotTableNode parent, NTreeNode<PartialTupleTreeNodeInfo> node)
        : this(node)
    {
        _parent = parent;
    }

    public PartialTupleTreeNodeInfo Value
    {
        get
        {
            return HasValue
                       ? _node.NodeValue
                       : null;
        }
    }

    public IPelvazoMember Member
    {
        get
        {
            return HasMember
                       ? _node.NodeValue.Member
                       : null;
        }
    }

    public IEnumerable<IPivotTableNode> Children
    {
        get { return _children.Value; }
    }

    public bool HasValue
    {
        get { return _node != null && _node.NodeValue != null; }
    }

    public bool HasMember
    {
        get { return HasValue && _node.NodeValue.HasMember; }
    }

    public bool IsSpacer
    {
        get { return HasValue && _node.NodeValue.IsSpacer; }
    }

    public bool IsBlank
    {
        get { return HasValue && _node.NodeValue.IsBlank; }
    }

    public bool IsLeaf
    {
        get { return _node != null && _node.IsLeafNode; }
    }

    public bool IsOnEdge
    {
        get { return _isOnEdge.Value; }
    }

    public bool IsAscendant
    {
        get { return HasValue && _node.NodeValue.IsAscendant; }
    }

    /// <summary>
    /// True when the parent is an ascendant whose member equals this node's member, i.e. this node
    /// repeats its parent's member.
    /// </summary>
    private bool IsAscendantSummary
    {
        get { return IsUnderAscendant && _parent.HasMember && _parent.Member.Equals(Member); }
    }

    private bool IsUnderAscendant
    {
        get { return _parent != null && _parent.IsAscendant; }
    }

    /// <summary>
    /// Aggregate, summary and styled-summary checks look at the closest non-spacer node rather than
    /// this one, and are false when there is none.
    /// </summary>
    public bool IsAggregate
    {
        get { return _closestNonSpacer.Value != null && _closestNonSpacer.Value.IsAggregate(); }
    }

    public bool IsSummary
    {
        get { return _closestNonSpacer.Value != null && _closestNonSpacer.Value.IsSummary(); }
    }

    public bool IsSummaryCellStyled
    {
        get { return _closestNonSpacer.Value != null && _closestNonSpacer.Value.IsSummaryStyled(); }
    }

    public bool IsUnderSummary
    {
        get { return _isUnderSummary.Value; }
    }

    public bool IsMeasure
    {
        get { return HasMember && _node.NodeValue.Member.Hierarchy == "[Measures]"; }
    }

    public string Caption
    {
        get
        {
            return HasValue
                       ? _node.NodeValue.Caption
                       : null;
        }
    }

    public string HierarchyName
    {
        get
        {
            return HasMember
                       ? _node.NodeValue.Member.Hierarchy
                       : null;
        }
    }

    public int Indents
    {
        get { return _indents.Value; }
    }

    private int Level
    {
        get { return _level.Value; }
    }

    private int HierarchyLevel
    {
        get { return _hierarchyLevel.Value; }
    }

    /// <summary>
    /// Not cached; a summary or memberless node takes its parent's value, recursing upward, and a
    /// root with neither gives 0.
    /// </summary>
    public int MemberLevel
    {
        get
        {
            return (!IsSummary && HasMember)
                       ? Member.LNum
                       : ParentMemberLevel;
        }
    }

    private int ParentMemberLevel
    {
        get
        {
            return (_parent == null)
                       ? 0
                       : _parent.MemberLevel;
        }
    }

    private int GetIndents()
    {
        // Spacers and nodes whose parent is not an ascendant get no indent; under an ascendant
        // parent with 1 indent, a child repeating the parent's member stays at 1 and any other
        // child gets 2.
        if (IsSpacer || !IsUnderAscendant) { return 0; }
        if (IsAscendantSummary) { return _parent.Indents; }
        return _parent.Indents + 1;
    }


    private int GetLevel()
    {
        if (_node == null) { return 0; }
        // The root is level 1 and each step down adds one, so a grandchild of the root is level 3.
        return (_parent != null)
                   ? _parent.Level + 1
                   : 1;
    }

    private int GetHierarchyLevel()
    {
        if (_node == null) { return 0; }
        // Counts consecutive ancestors sharing this hierarchy name, restarting at 1 on a change;
        // two memberless nodes both have a null name and so continue the count.
        return (_parent != null && _parent.HierarchyName == HierarchyName)
                   ? _parent.HierarchyLevel + 1
                   : 1;
    }

    private IEnumerable<IPivotTableNode> GetChildren()
    {
        if (_node == null) { return Enumerable.Empty<IPivotTableNode>(); }
        // Materialised once so repeated Children calls return the same wrappers and keep their
        // cached values.
        return _node.Children.Select(x => new PivotTableNode(this, x)).ToList();
    }

    private NTreeNode<PartialTupleTreeNodeInfo> GetClosestNonSpacer()
    {
        return _node == null ? null : _node.GetClosestNonSpacer();
    }

    private bool GetIsOnEdge()
    {
        // Requires this node and every node from Parents() that itself has a parent to be last
        // born; a node without a parent is not checked.
        if (_node == null || !_node.IsLastBorn) { return false; }
        var query = _node.Parents().Where(x => x.Parent != null);
        return query.All(x => x.IsLastBorn);
    }

    private bool GetIsUnderSummary()
    {
        // Tests the summary flag on each ancestor's own value, not on its closest non-spacer.
        return _node != null && _node.Parents().Any(x => x.NodeValue != null && x.NodeValue.IsSummary);
    }
}
