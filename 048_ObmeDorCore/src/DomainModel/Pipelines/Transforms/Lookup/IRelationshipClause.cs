/*
 * One node of a relationship clause tree, readable as a filter node. It holds a foreign key
 * expression, a primary key expression, an operator, a Not flag and the original source column
 * mapping.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using Pelvazo.Collections.Trees;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface IRelationshipClause : IReadOnlyFilterNode<IRelationshipClause>
    {
        IFlexibleRelationshipForeignKeyClauseExpression ForeignKeyExpression { get; }
        IFlexibleRelationshipPrimaryKeyClauseExpression PrimaryKeyExpression { get; }
        ISourceColumnMapping OriginalSourceColumnMapping { get; }
        bool Not { get; }
        OperatorType Operator { get; }
    }
}
