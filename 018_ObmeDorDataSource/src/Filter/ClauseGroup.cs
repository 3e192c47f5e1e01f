/*
 * Groups child filter nodes under one logical operator, forming the inner nodes of a filter tree
 * whose leaves are of type TLeaf.
 */
using System.Collections.Generic;

namespace ObmeDor.DataSource.Filter
{
    public class ClauseGroup<TLeaf> : IFilterNode<TLeaf> where TLeaf : IFilterNode<TLeaf>
    {
        public ClauseGroup(LogicalOperator logicalOperator, IReadOnlyList<IFilterNode<TLeaf>> children)
        {
            LogicalOperator = logicalOperator;
            Children = children;
        }

        public LogicalOperator LogicalOperator { get; }

        /// <summary>
        /// Children may be leaves or nested groups, and the list is kept as passed, so the
        /// traversals in FilterNodeExtensions walk it exactly as given.
        /// </summary>
        public IReadOnlyList<IFilterNode<TLeaf>> Children { get; }
    }
}
