/*
 * Dispatches a relationship mapping expression by its runtime type to one of four handlers, for
 * column, case-insensitive column, literal and parameter expressions. Callers get the chosen
 * handler's result without casting.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.DataSource.Schema
{
    public static class SourceRelationshipMappingExpressionExtensions
    {
        [Pure]
        public static T Match<T>(
            this ISourceRelationshipMappingExpression expression,
            [InstantHandle] Func<ColumnSourceRelationshipMappingExpression, T> column,
            [InstantHandle] Func<CaseInsensitiveColumnSourceRelationshipMappingExpression, T> caseInsensitiveColumn,
            [InstantHandle] Func<LiteralSourceRelationshipMappingExpression, T> literal,
            [InstantHandle] Func<ParameterSourceRelationshipMappingExpression, T> parameter)
        {
            // Types are tested in the listed order and the first match wins. If one of these
            // classes derived from another, the earlier case would take those instances.
            switch (expression)
            {
                case ColumnSourceRelationshipMappingExpression columnExpression:
                    return column(columnExpression);

                case CaseInsensitiveColumnSourceRelationshipMappingExpression caseInsensitiveColumnExpression:
                    return caseInsensitiveColumn(caseInsensitiveColumnExpression);

                case LiteralSourceRelationshipMappingExpression literalExpression:
                    return literal(literalExpression);

                case ParameterSourceRelationshipMappingExpression parameterExpression:
                    return parameter(parameterExpression);

                // A null expression, or one of any other type, throws ArgumentOutOfRangeException
                // instead of producing a default result.
                default:
                    throw new ArgumentOutOfRangeException(nameof(expression));
            }
        }
    }
}
