/*
 * Turns one MappingColumnSettings into a MappingColumnSettingSummary through a single method.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface IMappingColumnSettingSummaryProvider
    {
        MappingColumnSettingSummary SummarizeSettings(MappingColumnSettings settings);
    }
}
