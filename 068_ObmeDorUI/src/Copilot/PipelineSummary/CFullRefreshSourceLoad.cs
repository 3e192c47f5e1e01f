
/*
 * Adds no members of its own, but record equality still tells it apart from other
 * CSourceIncrementalSettings subtypes by its type.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public record CFullRefreshSourceLoad : CSourceIncrementalSettings;
