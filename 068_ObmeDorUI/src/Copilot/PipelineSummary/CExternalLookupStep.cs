namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Represents a step for the AI external lookup service.
/// </summary>
public record CExternalLookupStep : CStepDefinition;
