/*
 * Declares one SummarizeSettings overload for each kind of history column settings, and each
 * overload returns the summary type that matches that column kind. C# picks the overload at
 * compile time from the static type of the argument, so callers must hold the concrete settings
 * type.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface IHistoryColumnSettingSummaryProvider
    {
        HistoryTrackingColumnSettingSummary SummarizeSettings(HistoryColumnSettings settings);
        HistoryRevisionColumnSettingSummary SummarizeSettings(RevisionColumnSettings settings);
        HistoryRevisionStartColumnSettingSummary SummarizeSettings(RevisionStartColumnSettings settings);
        HistoryRevisionEndColumnSettingSummary SummarizeSettings(RevisionEndColumnSettings settings);
        HistoryIsCurrentColumnSettingSummary SummarizeSettings(IsCurrentColumnSettings settings);
        HistoryDurationColumnSettingSummary SummarizeSettings(DurationColumnSettings settings);
    }
}
