/*
 * Adds no members to CPipelineSource; only its own record type sets it apart.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CDateSettingsSource : CPipelineSource;
