/*
 * Summarizes history reporting settings with three overloads, for compensating, SCD and
 * snapshotting settings. Each overload takes the pipeline and is picked by the static type of the
 * settings.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHistoryReportingSettingsSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(HistoryCompensatingSettings settings, IPipeline pipeline);
        IWarehouseTransformSettingSummary SummarizeSettings(HistoryScdSettings settings, IPipeline pipeline);
        IWarehouseTransformSettingSummary SummarizeSettings(HistorySnapshottingSettings settings, IPipeline pipeline);
    }
}
