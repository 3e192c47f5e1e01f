/*
 * Provides dispatch helpers for the three primary key operand kinds, mirroring the foreign key
 * helpers but without a Switch method. IsColumn is true only for the column kind.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

public static class FlexibleRelationshipPrimaryKeyClauseExpressionExtensions
{
    /// <summary>
    /// Calls the one handler matching the runtime type. A null expression, or a class not listed
    /// here, throws ArgumentOutOfRangeException.
    /// </summary>
    [Pure]
    public static T Match<T>(this IFlexibleRelationshipPrimaryKeyClauseExpression expression, [InstantHandle] Func<FlexibleRelationshipPrimaryKeyColumnClauseExpression, T> column,
                             [InstantHandle] Func<FlexibleRelationshipPrimaryKeyLiteralClauseExpression, T> literal, [InstantHandle] Func<FlexibleRelationshipPrimaryKeyParameterClauseExpression, T> parameter)
    {
        switch (expression)
        {
            case FlexibleRelationshipPrimaryKeyColumnClauseExpression c:
                return column(c);
            case FlexibleRelationshipPrimaryKeyLiteralClauseExpression l:
                return literal(l);
            case FlexibleRelationshipPrimaryKeyParameterClauseExpression p:
                return parameter(p);
            default:
                throw new ArgumentOutOfRangeException(nameof(expression));
        }
    }

    [Pure]
    public static bool IsColumn(this IFlexibleRelationshipPrimaryKeyClauseExpression expression) =>
        Match(expression,
              _ => true,
              _ => false,
              _ => false);
}
