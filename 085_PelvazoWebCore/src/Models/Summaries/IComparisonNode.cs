/*
 * A tree node of a comparison that reports whether, and how many, differences it has.
 */
using Pelvazo.Collections.Trees;

namespace Pelvazo.Web.Core.Models.Summaries 
{
    public interface IComparisonNode : ITreeNode<IComparisonNode>
    {
        bool HasDifferences { get; }

        int NumberOfDifferences { get; }        
    }
}
