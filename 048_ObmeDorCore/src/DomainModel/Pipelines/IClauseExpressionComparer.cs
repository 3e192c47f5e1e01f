/*
 * Checks whether two flexible relationship clause expressions are equivalent, with one overload
 * for foreign-key expressions and one for primary-key expressions. It is internal, so only this
 * assembly can use it.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines;

internal interface IClauseExpressionComparer
{
    bool AreEquivalent(IFlexibleRelationshipForeignKeyClauseExpression expression1, IFlexibleRelationshipForeignKeyClauseExpression expression2);
    bool AreEquivalent(IFlexibleRelationshipPrimaryKeyClauseExpression expression1, IFlexibleRelationshipPrimaryKeyClauseExpression expression2);
}
