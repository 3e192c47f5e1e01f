/*
 * Summarizes ClassificationSettings from the Steps namespace into a warehouse transform setting
 * summary.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IClassificationTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(Steps.ClassificationSettings settings);
    }
}
