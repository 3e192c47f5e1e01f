
/*
 * An empty CSourceIncrementalSettings record, so it never equals a CFullRefreshSourceLoad, even
 * when their inherited values match.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public record COneTimeSourceLoad : CSourceIncrementalSettings;
