/*
 * Summarizes a mapping whose column exists only on the host side. It records the in-column id and
 * the output name and id from the updating-output provider.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public class HostSideUnionMappingSettingSummaryProvider
    {
        private readonly UpdatingOutputColumnSettingSummaryProvider _updatingOutputColumnSettingSummaryProvider;

        public HostSideUnionMappingSettingSummaryProvider(UpdatingOutputColumnSettingSummaryProvider updatingOutputColumnSettingSummaryProvider)
        {
            _updatingOutputColumnSettingSummaryProvider = updatingOutputColumnSettingSummaryProvider;
        }

        public HostSideUnionMappingSettingSummary SummarizeSettings(IHostSideOnlyUnionMapping settings)
        {
            // A missing in-column id becomes null. Unlike the both-side summary, there is no union
            // column id to report.
            return new HostSideUnionMappingSettingSummary(settings.InColumnId?.Value, _updatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }
    }
}
