using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

/// <summary>
/// Represents the mapping configuration for a forecasts union.
/// Maps input data columns to the output forecasts data structure.
/// </summary>
/// <param name="InputColumn">Modeller column from the input data source</param>
/// <param name="InputColumnExpression">Q (SQL) expression in an arbitrary queryable</param>
/// <param name="ForecastsColumnExpression">Q (SQL) expression in the forecasts output</param>
public record ForecastsUnionMapping(
    IColumn InputColumn,
    QColumnBase InputColumnExpression,
    QColumnBase ForecastsColumnExpression);
