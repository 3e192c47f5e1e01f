/*
 * Produces an IUnionMappingSettingSummary from any IUnionMapping through a single method.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface IUnionMappingSettingSummaryProvider
    {
        IUnionMappingSettingSummary SummarizeSettings(IUnionMapping settings);
    }
}
