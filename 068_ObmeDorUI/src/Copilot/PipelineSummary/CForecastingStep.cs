namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Represents a step for the forecasting summary.
/// </summary>
public record CForecastingStep : CStepDefinition;
