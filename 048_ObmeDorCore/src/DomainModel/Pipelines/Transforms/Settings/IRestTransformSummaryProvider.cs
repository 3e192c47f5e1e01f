/*
 * Summarizes RestSettings from the REST steps namespace into a warehouse transform setting
 * summary.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IRestTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(RestSettings settings);
    }
}
