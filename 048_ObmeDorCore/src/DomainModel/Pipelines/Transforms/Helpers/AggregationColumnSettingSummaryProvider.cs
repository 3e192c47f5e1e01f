/*
 * Builds summary objects for three kinds of aggregation column settings by passing the column-name
 * part to one of two shared providers. Ordinary aggregation columns keep their aggregation type as
 * text and go through the updating-output provider, which chooses between the display name and the
 * database name. Primary-key and row-count columns create new outputs, so they go through the
 * creating-output provider. The class is registered as a single instance under its interface and
 * holds no state beyond the two injected providers.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [SingleInstance(As = new[] { typeof(IAggregationColumnSettingSummaryProvider) })]
    public class AggregationColumnSettingSummaryProvider : IAggregationColumnSettingSummaryProvider
    {
        private readonly UpdatingOutputColumnSettingSummaryProvider _updatingOutputColumnSettingSummaryProvider;
        private readonly CreatingOutputColumnSettingSummaryProvider _creatingOutputColumnSettingSummaryProvider;

        public AggregationColumnSettingSummaryProvider(
            UpdatingOutputColumnSettingSummaryProvider updatingOutputColumnSettingSummaryProvider,
            CreatingOutputColumnSettingSummaryProvider creatingOutputColumnSettingSummaryProvider)
        {
            _updatingOutputColumnSettingSummaryProvider = updatingOutputColumnSettingSummaryProvider;
            _creatingOutputColumnSettingSummaryProvider = creatingOutputColumnSettingSummaryProvider;
        }

        public AggregationColumnSettingSummary SummarizeSettings(AggregationColumnSettings settings)
        {
            // The aggregation type is stored as its ToString text, so the summary shows whatever
            // that text is rather than the typed value.
            return new AggregationColumnSettingSummary(
                settings.ColumnAggregationType.ToString(),
                _updatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }

        // Primary-key and row-count settings go through the creating-output provider, so their
        // summaries carry the database name and output column id but no display-name choice.
        public PrimaryKeyAggregationColumnSettingSummary SummarizeSettings(PrimaryKeyAggregationColumnSettings settings)
        {
            return new PrimaryKeyAggregationColumnSettingSummary(
                _creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }

        public RowCountAggregationColumnSettingSummary SummarizeSettings(RowCountAggregationColumnSettings settings)
        {
            return new RowCountAggregationColumnSettingSummary(
                _creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }
    }
}
