/*
 * Summarizes a union-side-only mapping by recording the union column id together with the created
 * output column's database name and id.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public class UnionSideSettingSummaryProvider
    {
        private readonly CreatingOutputColumnSettingSummaryProvider _creatingOutputColumnSettingSummaryProvider;

        public UnionSideSettingSummaryProvider(CreatingOutputColumnSettingSummaryProvider creatingOutputColumnSettingSummaryProvider)
        {
            _creatingOutputColumnSettingSummaryProvider = creatingOutputColumnSettingSummaryProvider;
        }

        public UnionSideSettingSummary SummarizeSettings(IUnionSideOnlyUnionMapping settings)
        {
            // For UnionSideOnlyUnionMapping, the output id reported here is the derived
            // step-and-union id, not the union column id itself.
            return new UnionSideSettingSummary(settings.UnionColumnId?.Value, _creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }
    }
}
