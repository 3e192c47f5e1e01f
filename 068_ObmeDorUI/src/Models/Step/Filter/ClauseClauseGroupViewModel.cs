/*
 * Adapts a mutable group of filter clauses to the ClauseGroupViewModel shape: Id and
 * LogicalOperator are read straight from the wrapped group.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.UI.Models.Step.Filter
{
    public class ClauseClauseGroupViewModel : ClauseGroupViewModel
    {
        private readonly IMutableClauseGroup<Clause> _clauseGroup;

        internal ClauseClauseGroupViewModel(IMutableClauseGroup<Clause> clauseGroup)
        {
            _clauseGroup = clauseGroup;
        }

        public override Guid Id => _clauseGroup.Id;

        public override LogicalOperator LogicalOperator
        {
            get => _clauseGroup.LogicalOperator;
            // Writes go through the group's own setter, so the view model holds no copy of the
            // operator.
            set => _clauseGroup.SetLogicalOperator(value);
        }
    }
}
