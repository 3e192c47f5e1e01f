/*
 * Holds one node of the dimension tree: its specifier, texts, icon, population and expansion
 * flags, and child nodes that build the tree through ITreeNode.
 */
using System.Collections.Generic;
using Pelvazo.Collections.Trees;
using Pelvazo.Attributes;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    [UsedInTypeScript]
    public class DimensionTreeNode : ITreeNode<DimensionTreeNode>
    {
		public IDimensionTreeNodeSpecifier Id { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string IconUrl { get; set; }
		public bool IsPopulated { get; set; }
        public bool IsExpanded { get; set; }

        /// <summary>
        /// The interface exposes Children only as a sequence, while the class exposes the list
        /// itself.
        /// </summary>
        IEnumerable<DimensionTreeNode> ITreeNode<DimensionTreeNode>.Children => Children;

        /// <summary>
        /// Starts empty so children can be appended without a null check.
        /// </summary>
        public List<DimensionTreeNode> Children { get; set; } = new List<DimensionTreeNode>();

        public override string ToString() => Caption;
    }
}
