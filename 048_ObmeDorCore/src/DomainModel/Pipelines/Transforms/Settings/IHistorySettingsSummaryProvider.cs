/*
 * Summarizes HistorySettings into a warehouse transform setting summary without other context.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHistorySettingsSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(HistorySettings settings);
    }
}
