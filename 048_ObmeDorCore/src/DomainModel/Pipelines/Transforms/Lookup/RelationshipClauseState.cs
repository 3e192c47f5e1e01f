/*
 * Stored form of one relationship clause: a negation flag, an operator, a foreign-key expression,
 * the primary-key expression state and the original source column mapping. Only Id is fixed at
 * construction; every other member is settable.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class RelationshipClauseState : IRelationshipClauseState, IClauseNodeState<IRelationshipClauseState>
    {
        public RelationshipClauseState(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
        public bool Not { get; set; }
        public OperatorType Operator { get; set; }
        public IFlexibleRelationshipForeignKeyClauseExpression ForeignKeyExpression { get; set; }
        public IFlexibleRelationshipPrimaryKeyClauseExpressionState PrimaryKeyExpressionState { get; set; }
        public ISourceColumnMapping OriginalSourceColumnMapping { get; set; }
    }
}
