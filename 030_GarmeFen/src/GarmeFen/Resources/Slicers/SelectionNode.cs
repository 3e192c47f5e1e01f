/*
 * One node of a slicer selection tree holds a member, a selected flag and child nodes. The
 * children are copied into a list at construction, so later changes to the passed sequence don't
 * reach the node.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Slicers;

public class SelectionNode : ITreeNode<SelectionNode>
{
    public readonly IPelvazoMember Member;
    public readonly bool IsSelected;
    private readonly List<SelectionNode> _children;
    public IEnumerable<SelectionNode> Children => _children;

    public SelectionNode(IPelvazoMember member, bool isSelected, IEnumerable<SelectionNode> children)
    {
        Member = member;
        IsSelected = isSelected;
        _children = children.ToList();
    }
}
