/*
 * Turns each kind of history column setting into its matching summary object by wrapping the
 * result of one of two injected summary providers. The tracking-column overload uses the updating
 * provider and also records the tracking type as text. The five revision, revision start, revision
 * end, is-current and duration overloads pass their settings to the creating provider. The class
 * keeps no state beyond the two providers set in the constructor, so calls can come in any order.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    /// <summary>
    /// Registered as one shared instance for IHistoryColumnSettingSummaryProvider, so both
    /// providers it receives are held for the container's lifetime.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHistoryColumnSettingSummaryProvider) })]
    public class HistoryColumnSettingSummaryProvider : IHistoryColumnSettingSummaryProvider
    {
        private CreatingOutputColumnSettingSummaryProvider _creatingOutputColumnSettingSummaryProvider;
        private UpdatingOutputColumnSettingSummaryProvider _updatingOutputColumnSettingSummaryProvider;

        public HistoryColumnSettingSummaryProvider(
            CreatingOutputColumnSettingSummaryProvider creatingOutputColumnSettingSummaryProvider, 
            UpdatingOutputColumnSettingSummaryProvider updatingOutputColumnSettingSummaryProvider)
        {
            _creatingOutputColumnSettingSummaryProvider = creatingOutputColumnSettingSummaryProvider;
            _updatingOutputColumnSettingSummaryProvider = updatingOutputColumnSettingSummaryProvider;
        }

        public HistoryTrackingColumnSettingSummary SummarizeSettings(
            HistoryColumnSettings settings)
        {
            // The tracking type goes in as its ToString text, so any change to that text changes
            // the summary.
            return new HistoryTrackingColumnSettingSummary(
                settings.ColumnTrackingType.ToString(),
                _updatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }


        public HistoryRevisionColumnSettingSummary SummarizeSettings(RevisionColumnSettings settings)
        {
            return new HistoryRevisionColumnSettingSummary(_creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }

        public HistoryRevisionStartColumnSettingSummary SummarizeSettings(RevisionStartColumnSettings settings)
        {
            return new HistoryRevisionStartColumnSettingSummary(_creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));

        }

        public HistoryRevisionEndColumnSettingSummary SummarizeSettings(RevisionEndColumnSettings settings)
        {
            return new HistoryRevisionEndColumnSettingSummary(_creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }

        public HistoryIsCurrentColumnSettingSummary SummarizeSettings(IsCurrentColumnSettings settings)
        {
            return new HistoryIsCurrentColumnSettingSummary(_creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }

        public HistoryDurationColumnSettingSummary SummarizeSettings(DurationColumnSettings settings)
        {
            return new HistoryDurationColumnSettingSummary(_creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }
    }
}
