/*
 * Memberless CPipelineSource record; record equality also compares runtime type, which keeps it
 * distinct from other sources.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CDataEntrySource : CPipelineSource;
