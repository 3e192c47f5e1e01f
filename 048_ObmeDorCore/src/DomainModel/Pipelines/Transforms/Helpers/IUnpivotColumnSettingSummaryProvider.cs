/*
 * Summarizes unpivot column settings with four overloads, for general, pivot, measure and
 * pass-through settings. Each overload returns its own summary type and is chosen by the static
 * type of the argument.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface IUnpivotColumnSettingSummaryProvider
    {
        UnpivotColumnSettingSummary SummarizeSettings(UnpivotColumnSettings settings);
        UnpivotPivotColumnSettingSummary SummarizeSettings(UnpivotPivotColumnSettings settings);
        UnpivotMeasureColumnSettingSummary SummarizeSettings(UnpivotMeasureColumnSettings settings);
        UnpivotPassThroughColumnSettingSummary SummarizeSettings(UnpivotPassThroughColumnSettings settings);
    }
}
