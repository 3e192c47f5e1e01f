using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

/// <summary>
///     Model input element for forecasting task.
/// </summary>
public record ForecastInputElement(
    string SeriesIdentifier,
    DateTime Time,
    double Value,
    double[] AdditionalInputs);
