/*
 * Wraps a clause group state so the view reads its Id and reads or writes its LogicalOperator
 * directly on the group, with no copy kept here.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using System;

namespace ObmeDor.UI.Models.Step.Filter
{
    public class ClauseGroupStateViewModel<TLeaf> where TLeaf : IClauseNodeState<TLeaf>
    {
        private readonly IClauseGroupState<TLeaf> _clauseGroup;

        internal ClauseGroupStateViewModel(IClauseGroupState<TLeaf> clauseGroup)
        {
            _clauseGroup = clauseGroup;
        }

        public Guid Id => _clauseGroup.Id;

        /// <summary>
        /// The setter changes the wrapped group itself.
        /// </summary>
        public LogicalOperator LogicalOperator { get => _clauseGroup.LogicalOperator; set => _clauseGroup.LogicalOperator = value; }
    }
}
