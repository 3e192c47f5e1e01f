/*
 * Summarizes a mapping that has a column on both the host side and the union side. It records both
 * column ids and adds the output name and id from the updating-output provider.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public class BothSideUnionMappingSettingSummaryProvider
    {
        private readonly UpdatingOutputColumnSettingSummaryProvider _updatingOutputColumnSettingSummaryProvider;

        public BothSideUnionMappingSettingSummaryProvider(UpdatingOutputColumnSettingSummaryProvider updatingOutputColumnSettingSummaryProvider)
        {
            _updatingOutputColumnSettingSummaryProvider = updatingOutputColumnSettingSummaryProvider;
        }

        public IUnionMappingSettingSummary SummarizeSettings(IBothSideUnionMapping settings)
        {
            // The null-conditional reads make a missing in-column or union-column id come through
            // as null instead of throwing.
            return new BothSideUnionMappingSettingSummary(settings.InColumnId?.Value, settings.UnionColumnId?.Value, _updatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }
    }
}
