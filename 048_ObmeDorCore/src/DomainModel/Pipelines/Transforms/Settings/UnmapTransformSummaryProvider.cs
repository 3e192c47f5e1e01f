/*
 * Returns a new UnmapTransformSettingSummary built with no arguments; the unmap settings passed in
 * are not read at all.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings {
    [SingleInstance(As = new[] {typeof(IUnmapTransformSummaryProvider)})]
    public class UnmapTransformSummaryProvider : IUnmapTransformSummaryProvider {
        public UnmapTransformSettingSummary SummarizeSettings(UnmapTransformSettings unmapTransformSettings) {
            return new UnmapTransformSettingSummary();
        }
    }
}
