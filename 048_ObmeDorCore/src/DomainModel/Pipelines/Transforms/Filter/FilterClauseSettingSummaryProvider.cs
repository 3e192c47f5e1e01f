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
  /// <summary>
  /// Builds readable summaries of a filter's clause tree, resolving parameter references so their
  /// settings can be shown.
  /// </summary>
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
      // The group structure is walked by FilterNodeSettingSummaryProvider, which calls back here
      // once per leaf clause.
      return (IClauseNodeSettingSummary) new FilterNodeSettingSummaryProvider().Summarize<Clause>(settings.RootClauseGroup, (Func<Clause, IClauseNodeSettingSummary>) (clause => this.SummarizeClause(clause)));
    }

    private IClauseNodeSettingSummary SummarizeClause(Clause clause)
    {
      // A missing column id gives a null id rather than throwing. A null ValueExpression is passed
      // through SafeUtils.Safe so that Match is not called on null.
      return (IClauseNodeSettingSummary) new FilterClauseSettingSummary(clause.Column.ColumnId?.Value, clause.Not.ToString(), clause.Operator.ToString(), SafeUtils.Safe<IFilterClauseExpression, IClauseExpressionSettingSummary>(clause.ValueExpression, (Func<IFilterClauseExpression, IClauseExpressionSettingSummary>) (e => e.Match<IClauseExpressionSettingSummary>((Func<FilterColumnClauseExpression, IClauseExpressionSettingSummary>) (column => this.Summarize(column)), (Func<FilterLiteralClauseExpression, IClauseExpressionSettingSummary>) (literal => this.Summarize(literal)), (Func<FilterParameterClauseExpression, IClauseExpressionSettingSummary>) (parameter => this.Summarize(parameter))))));
    }

    private IClauseExpressionSettingSummary Summarize(
      FilterColumnClauseExpression expression)
    {
      return (IClauseExpressionSettingSummary) new ColumnClauseExpressionSettingSummary(expression.Column.ColumnId?.Value);
    }

    private IClauseExpressionSettingSummary Summarize(
      FilterLiteralClauseExpression expression)
    {
      return (IClauseExpressionSettingSummary) new LiteralClauseExpressionSettingSummary(expression.Value);
    }

    private IClauseExpressionSettingSummary Summarize(
      FilterParameterClauseExpression expression)
    {
      // A parameter name that no longer resolves still gets a summary, built from its name with a
      // null value, so a stale reference does not break the whole summary.
      return (IClauseExpressionSettingSummary) Maybe.Or<ParameterClauseExpressionSettingSummary>(this.parameterResolver.Resolve(expression.Name).Select<ParameterClauseExpressionSettingSummary>((Func<IParameter, ParameterClauseExpressionSettingSummary>) (p => new ParameterClauseExpressionSettingSummary(this.parameterSettingSummaryProvider.SummarizeSettings(p)))), (Func<ParameterClauseExpressionSettingSummary>) (() => new ParameterClauseExpressionSettingSummary(new ParameterSettingSummary((string) expression.Name, this.UnknownParameterValue))));
    }

    private string UnknownParameterValue => (string) null;
  }
}
