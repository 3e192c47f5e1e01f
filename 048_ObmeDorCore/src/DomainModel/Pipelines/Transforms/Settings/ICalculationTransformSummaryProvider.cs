/*
 * Summarizes calculation transform settings for a pipeline, given the input table schema they
 * apply to.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ICalculationTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(IPipeline pipeline, CalculationTransformSettings settings, Results.IPipelineTableSchema inputSchema);
    }
}
