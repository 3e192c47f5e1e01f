using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries 
{
    /// <summary>
    /// Compares summary nodes of any type.
    /// </summary>
    public interface ISummaryNodeComparer : IComparer<ISummaryNode>
    {
        /// <summary>
        /// Says whether two nodes refer to the same item, separate from how closely they match.
        /// </summary>
        bool AreSame(ISummaryNode from, ISummaryNode to);
        
        /// <summary>
        /// If children are ordered, their position should count when they are compared.
        /// </summary>
        bool AreChildrenOrdered(ISummaryNode node);

        CompareChildren ChildComparison(ISummaryNode node);

        ISummaryNode CreateDifferenceNode(ISummaryNode from, ISummaryNode to, IReadOnlyCollection<ISummaryNode> comparedChildren);

        IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ISummaryNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren);
    }

    /// <summary>
    /// A typed form of the comparer for a single kind of node.
    /// </summary>
    public interface ISummaryNodeComparer<in T> : IComparer<T> where T : ISummaryNode
    {
        bool AreSame(T @from, T to);
        
        bool AreChildrenOrdered(T node);
        
        CompareChildren ChildComparison(T node);
        
        /// <summary>
        /// Create a node representing a change from one summary to another
        /// </summary>
        IDifferenceDisplayNode CreateDifferenceNode(T @from, T to, IReadOnlyCollection<ISummaryNode> comparedChildren);

        /// <summary>
        /// Create a node representing a conflicting change from multiple versions of an item
        /// </summary>
        IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<T> versions, IReadOnlyCollection<ISummaryNode> comparedChildren);
    }
}
