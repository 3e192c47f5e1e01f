using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// Extensions for <see cref="ILoaderClauseExpression"/>.
    /// </summary>
    public static class LoaderClauseExpressionExtensions
    {
        /// <summary>
        /// Matches the <see cref="ColumnLoaderClauseExpression"/>, <see cref="LiteralLoaderClauseExpression"/>,
        /// or <see cref="ParameterLoaderClauseExpression"/> using the appropriate delegate.
        /// </summary>
        /// <param name="expression">The <see cref="ILoaderClauseExpression"/> to match.</param>
        /// <param name="column">Delegate to invoke when the <see cref="ILoaderClauseExpression"/> is a <see cref="ColumnLoaderClauseExpression"/>.</param>
        /// <param name="literal">Delegate to invoke when the <see cref="ILoaderClauseExpression"/> is a <see cref="LiteralLoaderClauseExpression"/>.</param>
        /// <param name="parameter">Delegate to invoke when the <see cref="ILoaderClauseExpression"/> is a <see cref="ParameterLoaderClauseExpression"/>.</param>
        public static T Match<T>(this ILoaderClauseExpression expression,
            [InstantHandle] Func<ColumnLoaderClauseExpression, T> column,
            [InstantHandle] Func<LiteralLoaderClauseExpression, T> literal,
            [InstantHandle] Func<ParameterLoaderClauseExpression, T> parameter)
        {
            // Type tests run in order, and the first match wins. An expression of any other type,
            // or null, throws ArgumentOutOfRangeException.
            var resultExpression = expression switch
            {
                _ when expression is ColumnLoaderClauseExpression loaderClauseExpression =>
                    column(loaderClauseExpression),
                _ when expression is LiteralLoaderClauseExpression loaderClauseExpression =>
                    literal(loaderClauseExpression),
                _ when expression is ParameterLoaderClauseExpression loaderClauseExpression =>
                    parameter(loaderClauseExpression),
                _ => throw new ArgumentOutOfRangeException(nameof(expression))
            };
            // Matching is exhaustive over the three known expression kinds; adding a new kind
            // requires a new delegate here and in Switch.
            return resultExpression;
        }

        /// <summary>
        /// Calls the appropriate delegate for the type of the <see cref="ILoaderClauseExpression"/>.
        /// </summary>
        /// <param name="expression">The <see cref="ILoaderClauseExpression"/> to match.</param>
        /// <param name="column">Delegate to invoke when the <see cref="ILoaderClauseExpression"/> is a <see cref="ColumnLoaderClauseExpression"/>.</param>
        /// <param name="literal">Delegate to invoke when the <see cref="ILoaderClauseExpression"/> is a <see cref="LiteralLoaderClauseExpression"/>.</param>
        /// <param name="parameter">Delegate to invoke when the <see cref="ILoaderClauseExpression"/> is a <see cref="ParameterLoaderClauseExpression"/>.</param>
        public static void Switch(this ILoaderClauseExpression expression,
            [InstantHandle] Action<ColumnLoaderClauseExpression> column,
            [InstantHandle] Action<LiteralLoaderClauseExpression> literal,
            [InstantHandle] Action<ParameterLoaderClauseExpression> parameter)
        {
            // Mirrors Match but without a result. Unknown types and null hit the default branch
            // and throw.
            switch (expression)
            {
                case ColumnLoaderClauseExpression clauseValue:
                    column(clauseValue);
                    break;
                case LiteralLoaderClauseExpression literalValue:
                    literal(literalValue);
                    break;
                case ParameterLoaderClauseExpression parameterValue:
                    parameter(parameterValue);
                    break;
                default:
                    // Throwing rather than ignoring ensures an unhandled expression kind is
                    // noticed.
                    throw new ArgumentOutOfRangeException(nameof(expression));
            }
        }
    }
}
