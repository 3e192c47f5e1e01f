/*
 * Summarizes lookup transform settings for a pipeline against the input table schema the lookup
 * receives.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ILookupTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(IPipeline pipeline, LookupTransformSettings settings, Results.IPipelineTableSchema inputSchema);
    }
}
