#nullable enable
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

/// <summary>
/// Settings of a forecasting step: the result table, the series, time and value columns, the
/// optional aggregation to a calendar granularity and further input columns (argument order as the
/// converters and updaters build it).
/// </summary>
public record ForecastingSettings(
    string ResultTable,
    ILocalColumnReference? SeriesIdentifierColumn,
    ILocalColumnReference? InputTimeColumn,
    ForecastingAggregationSettings? ForecastingAggregationSettings,
    IReadOnlyList<ILocalColumnReference> AdditionalInputColumns,
    ILocalColumnReference? ValueColumn) : IWarehouseTransformSettings
{
    /// <summary>
    /// A new step: its own result table, no columns chosen and no aggregation.
    /// </summary>
    public static ForecastingSettings New() => new(
        Guid.NewGuid().ToString("N"),
        null,
        null,
        null,
        Array.Empty<ILocalColumnReference>(),
        null);
}

/// <summary>
/// Aggregates the forecast input to a granularity of a calendar reached through a relationship.
/// </summary>
public record ForecastingAggregationSettings(
    IRelationshipReferenceState Relationship,
    Guid CalendarId,
    ForecastingGranularity Granularity);
