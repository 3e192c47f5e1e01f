/*
 * Pairs a foreign key clause expression with primary key clause expression state and the original
 * source column mapping; the foreign key side is a live expression, the primary key side its state
 * form.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDetectedRelationshipMapping
{
    IFlexibleRelationshipForeignKeyClauseExpression ForeignKey { get; }
    IFlexibleRelationshipPrimaryKeyClauseExpressionState PrimaryKey { get; }
    ISourceColumnMapping OriginalSourceColumnMapping { get; }
}
