/*
 * Declares one method that turns UnmapTransformSettings into an UnmapTransformSettingSummary from
 * the summary model.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public interface IUnmapTransformSummaryProvider
{
    UnmapTransformSettingSummary SummarizeSettings(UnmapTransformSettings unmapTransformSettings);
}
