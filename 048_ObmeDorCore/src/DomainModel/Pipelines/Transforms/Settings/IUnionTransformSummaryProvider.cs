/*
 * Summarizes UnionSettings into an IWarehouseTransformSettingSummary without other context.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IUnionTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(UnionSettings settings);
    }
}
