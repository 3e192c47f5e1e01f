/*
 * Summarizes aggregation column settings, with one overload each for ordinary, primary key and row
 * count settings, each returning its matching summary type.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface IAggregationColumnSettingSummaryProvider
    {
        AggregationColumnSettingSummary SummarizeSettings(AggregationColumnSettings settings);

        PrimaryKeyAggregationColumnSettingSummary SummarizeSettings(PrimaryKeyAggregationColumnSettings settings);

        RowCountAggregationColumnSettingSummary SummarizeSettings(RowCountAggregationColumnSettings settings);
    }
}
