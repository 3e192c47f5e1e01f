/*
 * Produces a summary tree of a filter's settings. FilterNodeSettingSummaryProvider walks the root
 * clause group and calls back into SummarizeClause for each clause. Each clause becomes its column
 * id, its negation and operator as text, and a summary of its value expression chosen by Match. A
 * parameter expression is resolved so that the full parameter summary can be included. If it does
 * not resolve, the summary falls back to the parameter name with a null value.
 */
#nullable disable
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SummaryModel;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public class FilterClauseSettingSummaryProvider
  {
    private readonly ParameterSettingSummaryProvider parameterSettingSummaryProvider;
    private readonly IParameterResolver parameterResolver;

    public FilterClauseSettingSummaryProvider(
      ParameterSettingSummaryProvider parameterSettingSummaryProvider,
      IParameterResolver parameterResolver)
    {
      this.parameterSettingSummaryProvider = parameterSettingSummaryProvider;
      this.parameterResolver = parameterResolver;
    }

    public IClauseNodeSettingSummary SummarizeSettings(FilterSettings settings)
    {
      // A new walker is created on every call. This class supplies only the leaf summaries.
      return new FilterNodeSettingSummaryProvider().Summarize<Clause>(settings.RootClauseGroup, clause => this.SummarizeClause(clause));
    }

    private IClauseNodeSettingSummary SummarizeClause(Clause clause)
    {
      // Not and Operator are stored as text: for example, a negated clause gives "True", and the
      // operator gives its enum member name. The column id is null when the reference has no id.
      // ValueExpression may be null, so it goes through SafeUtils.Safe rather than being matched
      // directly.
      return new FilterClauseSettingSummary(clause.Column.ColumnId?.Value, clause.Not.ToString(), clause.Operator.ToString(), SafeUtils.Safe<IFilterClauseExpression, IClauseExpressionSettingSummary>(clause.ValueExpression, e => e.Match<IClauseExpressionSettingSummary>(column => this.Summarize(column), literal => this.Summarize(literal), parameter => this.Summarize(parameter))));
    }

    private IClauseExpressionSettingSummary Summarize(
      FilterColumnClauseExpression expression)
    {
      // As in SummarizeClause, a missing id becomes null here rather than an error.
      return new ColumnClauseExpressionSettingSummary(expression.Column.ColumnId?.Value);
    }

    private IClauseExpressionSettingSummary Summarize(
      FilterLiteralClauseExpression expression)
    {
      return new LiteralClauseExpressionSettingSummary(expression.Value);
    }

    private IClauseExpressionSettingSummary Summarize(
      FilterParameterClauseExpression expression)
    {
      // The fallback is passed as a lambda, so it is built only when the resolver finds no
      // parameter by this name.
      return Maybe.Or<ParameterClauseExpressionSettingSummary>(this.parameterResolver.Resolve(expression.Name).Select<ParameterClauseExpressionSettingSummary>(p => new ParameterClauseExpressionSettingSummary(this.parameterSettingSummaryProvider.SummarizeSettings(p))), () => new ParameterClauseExpressionSettingSummary(new ParameterSettingSummary((string) expression.Name, this.UnknownParameterValue)));
    }

    /// <summary>
    /// A null value marks a parameter whose name did not resolve.
    /// </summary>
    private string UnknownParameterValue => (string) null;
  }
}
