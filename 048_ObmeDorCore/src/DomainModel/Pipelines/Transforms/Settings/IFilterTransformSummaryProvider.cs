/*
 * Summarizes FilterSettings in the context of the given pipeline into a transform setting summary.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IFilterTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(FilterSettings settings, IPipeline pipeline);
    }
}
