/*
 * Mutable stored form of a relationship clause node. Unlike IRelationshipClause, it keeps the
 * primary key side as expression state rather than a hydrated expression, while the foreign key
 * expression keeps the same type in both.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface IRelationshipClauseState : IClauseNodeState<IRelationshipClauseState>
    {
        bool Not { get; set; }
        OperatorType Operator { get; set; }
        IFlexibleRelationshipForeignKeyClauseExpression ForeignKeyExpression { get; set; }
        IFlexibleRelationshipPrimaryKeyClauseExpressionState PrimaryKeyExpressionState { get; set; }
        ISourceColumnMapping OriginalSourceColumnMapping { get; set; }
    }
}
