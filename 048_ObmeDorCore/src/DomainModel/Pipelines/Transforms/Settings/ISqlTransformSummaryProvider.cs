/*
 * Summarizes SqlStatementSettings for the given pipeline into a transform setting summary.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ISqlTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(IPipeline pipeline, SqlStatementSettings settings);
    }
}
