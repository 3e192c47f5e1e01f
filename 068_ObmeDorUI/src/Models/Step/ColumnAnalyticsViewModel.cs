/*
 * Groups the measure and attribute analytics of a single column for the UI. It keeps the schema
 * and resolvers only so it can pass them on to the attribute view model.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class ColumnAnalyticsViewModel
{
    private readonly IColumnAnalytics _analytics;
    private readonly IPipelineTableSchema _schema;
    private readonly ColumnId _columnId;
    private readonly IParameterResolver _parameterResolver;
    private readonly ILinkTemplateResolver _linkTemplateResolver;

    public ColumnAnalyticsViewModel(
        IColumnAnalytics analytics,
        IPipelineTableSchema schema,
        ColumnId columnId,
        IParameterResolver parameterResolver,
        ILinkTemplateResolver linkTemplateResolver)
    {
        _analytics = analytics;
        _schema = schema;
        _columnId = columnId;
        _parameterResolver = parameterResolver;
        _linkTemplateResolver = linkTemplateResolver;
    }

    public string ColumnId => _columnId.Value;

    /// <summary>
    /// Each read builds a new wrapper; nothing is cached here.
    /// </summary>
    public MeasureAnalyticsViewModel Measure => new(_analytics.MeasureAnalytics);

    /// <summary>
    /// This wrapper is also rebuilt on every read, and it receives the schema and resolvers that
    /// its column and link properties need.
    /// </summary>
    public AttributeAnalyticsViewModel Attribute => new(_analytics.AttributeAnalytics, _schema, _parameterResolver, _linkTemplateResolver);
}
