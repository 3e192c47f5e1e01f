/*
 * Adapts a mutable group of loader clauses to the ClauseGroupViewModel shape, reading Id and
 * LogicalOperator from the wrapped group.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.UI.Models.Step.Filter
{
    public class LoaderClauseGroupViewModel : ClauseGroupViewModel
    {
        private readonly IMutableClauseGroup<LoaderClause> _clauseGroup;

        internal LoaderClauseGroupViewModel(IMutableClauseGroup<LoaderClause> clauseGroup)
        {
            _clauseGroup = clauseGroup;
        }

        public override Guid Id => _clauseGroup.Id;

        public override LogicalOperator LogicalOperator
        {
            get => _clauseGroup.LogicalOperator;
            // Setting the operator calls the group's SetLogicalOperator, so changes land directly
            // on the loader's group.
            set => _clauseGroup.SetLogicalOperator(value);
        }
    }
}
