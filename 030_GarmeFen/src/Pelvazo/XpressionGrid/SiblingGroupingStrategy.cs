/*
 * Base for rules that pick which node under a parent a tuple member attaches to while the tree is
 * being built.
 */
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;

namespace Pelvazo.XpressionGrid
{
    abstract class SiblingGroupingStrategy
    {
        public abstract NTreeNode<PartialTupleTreeNodeInfo> GroupWithSibling(NTreeNode<PartialTupleTreeNodeInfo> parent, PelvazoMember childMember);

        /// <summary>
        /// Appends a new node for the member and returns it, so it becomes the parent of the next
        /// member.
        /// </summary>
        protected static NTreeNode<PartialTupleTreeNodeInfo> AddNewChild(NTreeNode<PartialTupleTreeNodeInfo> parent, PelvazoMember childMember)
        {
            var child = new NTreeNode<PartialTupleTreeNodeInfo>(new PartialTupleTreeNodeInfo(childMember));
            parent.AddChild(child);
            return child;
        }
    }
}
