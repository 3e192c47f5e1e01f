using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.MissingMembers;
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    /// <summary>
    /// Represents the replacer which applies the missing member replacing logic to the <see cref="PartialTupleTreeNodeInfo" />.
    /// </summary>
    public class PartialTupleTreeNodeInfoReplacer : IElementReplacer<IPelvazoMember>
    {
        /// <summary>
        /// Each replacer is bound to one tree node and serves only that node's member.
        /// </summary>
        private NTreeNode<PartialTupleTreeNodeInfo> _node;

        /// <summary>
        /// Initializes a new instance of <see cref="PartialTupleTreeNodeInfoReplacer" />.
        /// </summary>
        /// <param name="node">The node.</param>
        public PartialTupleTreeNodeInfoReplacer(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            this._node = node;
        }

        /// <inheritdoc />
        public void Replace(IPelvazoMember oldElement, IPelvazoMember newElement)
        {
            // oldElement is not checked, so the caller must already have matched this node. Only
            // this node's member changes and its children are untouched.
            this._node.NodeValue.Member = newElement;
        }

        /// <inheritdoc />
        public void Remove(IPelvazoMember element)
        {
            // Removing the member removes this node together with its whole subtree, not just its
            // value.
            this._node.RemoveRecursively();
        }
    }
}
