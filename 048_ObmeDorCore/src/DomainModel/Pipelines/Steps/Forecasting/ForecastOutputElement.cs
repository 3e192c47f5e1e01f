using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

/// <summary>
///     Model output element for forecasting task.
/// </summary>
public record ForecastOutputElement(
    string SeriesIdentifier,
    DateTime Time,
    double Value);
