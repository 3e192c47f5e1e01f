/*
 * Turns a loader clause value expression into a summary record by dispatching on its three kinds:
 * column, literal and parameter. Column and literal summaries just carry the expression's string.
 * A parameter expression is resolved by name through the caller's resolver and summarized by the
 * parameter summary provider. When the name cannot be resolved, a placeholder summary with the
 * name and a null value is used.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// Summarizes <see cref="ILoaderClauseExpression"/> instances.
    /// </summary>
    [SingleInstance]
    public class LoaderClauseExpressionSettingSummaryProvider
    {
        private readonly ParameterSettingSummaryProvider _parameterSettingSummaryProvider;

        /// <summary>
        /// Initializes a <see cref="LoaderClauseExpressionSettingSummaryProvider"/>.
        /// </summary>
        /// <param name="parameterSettingSummaryProvider">The <see cref="ParameterSettingSummaryProvider"/>.</param>
        public LoaderClauseExpressionSettingSummaryProvider(
            ParameterSettingSummaryProvider parameterSettingSummaryProvider)
        {
            _parameterSettingSummaryProvider = parameterSettingSummaryProvider;
        }

        /// <summary>
        /// Summarizes the specified <paramref name="settings"/>.
        /// </summary>
        /// <param name="parameterResolver">A <see cref="IParameterResolver"/>.</param>
        /// <param name="settings">The <see cref="ILoaderClauseExpression"/> to summarize.</param>
        public ILoaderClauseExpressionSettingSummary SummarizeSettings(IParameterResolver parameterResolver,
            ILoaderClauseExpression settings)
        {
            // Match throws ArgumentOutOfRangeException for any expression type other than the
            // three handled here.
            return settings.Match(
                column: column => Summarize(column),
                literal: literal => Summarize(literal),
                parameter: parameter => Summarize(parameter, parameterResolver));
        }

        private static ILoaderClauseExpressionSettingSummary Summarize(LiteralLoaderClauseExpression expression)
        {
            return new LiteralLoaderClauseExpressionSettingSummary(expression.Value);
        }

        private static ILoaderClauseExpressionSettingSummary Summarize(ColumnLoaderClauseExpression expression)
        {
            return new ColumnLoaderClauseExpressionSettingSummary(expression.ColumnName);
        }

        private ILoaderClauseExpressionSettingSummary Summarize(ParameterLoaderClauseExpression expression,
            IParameterResolver parameterResolver)
        {
            // When the parameter name resolves, the resolved parameter is summarized in full.
            // Otherwise a summary holding only the name and the unknown value is built, so
            // unresolved parameters still show up instead of failing.
            return parameterResolver.Resolve(expression.Name)
                .Select(p => new ParameterLoaderClauseExpressionSettingSummary(
                    _parameterSettingSummaryProvider.SummarizeSettings(p)))
                .Or(() => new ParameterLoaderClauseExpressionSettingSummary(
                    new ParameterSettingSummary(expression.Name, UnknownParameterValue)));
        }

        /// <summary>
        /// A null value marks a parameter that the resolver could not find.
        /// </summary>
        private static string? UnknownParameterValue => null;
    }
}
