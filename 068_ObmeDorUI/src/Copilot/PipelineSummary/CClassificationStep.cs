namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Represents a step for the AI classification service.
/// </summary>
public record CClassificationStep : CStepDefinition;
