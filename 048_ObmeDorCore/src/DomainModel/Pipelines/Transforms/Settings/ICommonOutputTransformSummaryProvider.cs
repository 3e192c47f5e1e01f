/*
 * Summarizes a common output transform's stored settings state against the input table schema it
 * receives.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ICommonOutputTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(CommonOutputTransformSettingsState settings, Results.IPipelineTableSchema inputSchema);
    }
}
