/*
 * Produces a summary of a loader's whole filter tree. A filter-node summary provider walks the
 * root clause group and hands each leaf clause to SummarizeClause. That method in turn delegates
 * the clause's value expression to the expression summary provider, passing along the caller's
 * parameter resolver.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SummaryModel;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// Provides summary of <see cref="LoaderClause"/> instances.
    /// </summary>
    [SingleInstance]
    public class LoaderClauseSettingSummaryProvider
    {
        private readonly LoaderClauseExpressionSettingSummaryProvider _loaderClauseExpressionSettingSummaryProvider;

        /// <summary>
        /// Initializes a <see cref="LoaderClauseSettingSummaryProvider"/>.
        /// </summary>
        /// <param name="loaderClauseExpressionSettingSummaryProvider">A <see cref="LoaderClauseExpressionSettingSummaryProvider"/>.</param>
        public LoaderClauseSettingSummaryProvider(
            LoaderClauseExpressionSettingSummaryProvider loaderClauseExpressionSettingSummaryProvider)
        {
            _loaderClauseExpressionSettingSummaryProvider = loaderClauseExpressionSettingSummaryProvider;
        }

        /// <summary>
        /// Summarizes the specified <paramref name="settings"/>.
        /// </summary>
        public IClauseNodeSettingSummary SummarizeSettings(IParameterResolver parameterResolver,
            LoaderFilterSettings settings)
        {
            // A new FilterNodeSettingSummaryProvider is created on every call, and the parameter
            // resolver is captured in the lambda so each clause can resolve parameter values.
            return new FilterNodeSettingSummaryProvider().Summarize<LoaderClause>(settings.RootClauseGroup,
                clause => SummarizeClause(clause, parameterResolver));
        }

        private IClauseNodeSettingSummary SummarizeClause(LoaderClause clause, IParameterResolver parameterResolver)
        {
            // ValueExpression can be null after a setting is cleared; Safe is used so that case
            // gives a null Value instead of a summary.
            var clauseValue = clause.ValueExpression
                .Safe(s => _loaderClauseExpressionSettingSummaryProvider.SummarizeSettings(parameterResolver, s));

            // Not and Operator are stored as text, so a non-negated clause shows "False" and the
            // operator shows its enum name, such as GreaterThanOrEqual.
            return new LoaderClauseSettingSummary(
                clause.ColumnName,
                Not: clause.Not.ToString(),
                Op: clause.Operator.ToString(),
                Value: clauseValue);
        }
    }
}
