/*
 * Represents the result of comparing summary trees. A matching node wraps a single summary node
 * shared by the compared versions, while a difference node holds one summary node per version, and
 * any slot may be null. Both count differences through their children, and a difference node adds
 * one for itself.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Collections.Trees;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public class MatchingNode : IComparisonNode, ITreeNode<IComparisonNode>
    {
        public MatchingNode(ISummaryNode node, IEnumerable<IComparisonNode> children = null)
        {
            Node = node;
            Children = children ?? Enumerable.Empty<IComparisonNode>();
        }

        public ISummaryNode Node { get; }
        public IEnumerable<IComparisonNode> Children { get; }
        public bool HasDifferences => Children.Any(c => c.HasDifferences);
        public int NumberOfDifferences => Children.Sum(c => c.NumberOfDifferences);

        public override string ToString()
        {
            return Node.ToString();
        }
    }

    public class DifferenceNode : IComparisonNode, ITreeNode<IComparisonNode>
    {
        public DifferenceNode(IEnumerable<ISummaryNode> versions, IEnumerable<IComparisonNode> children)
        {
            Versions = versions.ToList();
            Children = children;
        }

        public IReadOnlyCollection<ISummaryNode> Versions { get; }
        public IEnumerable<IComparisonNode> Children { get; }
        public bool HasDifferences => true;
        /// <summary>
        /// A difference node with two childless difference children counts 1 + 1 + 1 = 3.
        /// </summary>
        public int NumberOfDifferences => Children.Sum(c => c.NumberOfDifferences) + 1;
        /// <summary>
        /// These are the first and second versions, or null when the list is shorter.
        /// </summary>
        public ISummaryNode FromNode => Versions.ElementAtOrDefault(0);
        public ISummaryNode ToNode => Versions.ElementAtOrDefault(1);

        public override string ToString()
        {
            return Versions.Join(" => ");
        }
    }
}
