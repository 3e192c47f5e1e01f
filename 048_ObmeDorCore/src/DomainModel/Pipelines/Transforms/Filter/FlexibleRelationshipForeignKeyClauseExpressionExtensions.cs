/*
 * Provides closed-set dispatch over the three foreign key operand kinds of a flexible relationship
 * clause. Match returns the result of the handler for the runtime type, and Switch runs an action
 * for it. IsColumn is Match returning true only for the column case. Any other implementation of
 * the interface, and null as well, falls to ArgumentOutOfRangeException, so a new operand class
 * needs a case added here.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

public static class FlexibleRelationshipForeignKeyClauseExpressionExtensions
{
    /// <summary>
    /// Exactly one handler runs, synchronously, and its result is returned unchanged.
    /// </summary>
    [Pure]
    public static T Match<T>(this IFlexibleRelationshipForeignKeyClauseExpression expression, [InstantHandle] Func<FlexibleRelationshipForeignKeyColumnClauseExpression, T> column,
                             [InstantHandle] Func<FlexibleRelationshipForeignKeyLiteralClauseExpression, T> literal,
                             [InstantHandle] Func<FlexibleRelationshipForeignKeyParameterClauseExpression, T> parameter)
    {
        switch (expression)
        {
            case FlexibleRelationshipForeignKeyColumnClauseExpression c:
                return column(c);
            case FlexibleRelationshipForeignKeyLiteralClauseExpression l:
                return literal(l);
            case FlexibleRelationshipForeignKeyParameterClauseExpression p:
                return parameter(p);
            default:
                throw new ArgumentOutOfRangeException(nameof(expression));
        }
    }

    /// <summary>
    /// Side-effecting counterpart of Match, with the same case order and the same exception for
    /// unknown kinds.
    /// </summary>
    public static void Switch(this IFlexibleRelationshipForeignKeyClauseExpression expression, [InstantHandle] Action<FlexibleRelationshipForeignKeyColumnClauseExpression> column,
                              [InstantHandle] Action<FlexibleRelationshipForeignKeyLiteralClauseExpression> literal, [InstantHandle] Action<FlexibleRelationshipForeignKeyParameterClauseExpression> parameter)
    {
        switch (expression)
        {
            case FlexibleRelationshipForeignKeyColumnClauseExpression c:
                column(c);
                break;
            case FlexibleRelationshipForeignKeyLiteralClauseExpression l:
                literal(l);
                break;
            case FlexibleRelationshipForeignKeyParameterClauseExpression p:
                parameter(p);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(expression));
        }
    }

    /// <summary>
    /// Example: a FlexibleRelationshipForeignKeyLiteralClauseExpression gives false, while a null
    /// expression throws rather than returning false.
    /// </summary>
    [Pure]
    public static bool IsColumn(this IFlexibleRelationshipForeignKeyClauseExpression expression) =>
        Match(expression,
              _ => true,
              _ => false,
              _ => false);
}
