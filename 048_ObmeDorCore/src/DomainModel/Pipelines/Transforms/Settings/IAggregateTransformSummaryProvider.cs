/*
 * Summarizes AggregateSettings into an IWarehouseTransformSettingSummary through a single method.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IAggregateTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(AggregateSettings settings);
    }
}
