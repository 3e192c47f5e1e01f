/*
 * Builds the settings summary of a date settings loader from three parts. These are the date
 * settings summarized by DateSettingSummaryProvider, the column override settings summarized by
 * FromSourceLoaderOverrideSettingSummaryProvider, and the model's time zone id cast to a string.
 */
using ObmeDor.Core.Date;
using ObmeDor.Core.Source;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDateSettingsLoaderSettingSummaryProvider
    {
        private readonly DateSettingSummaryProvider _dateSettingSummaryProvider;
        private readonly FromSourceLoaderOverrideSettingSummaryProvider _loaderOverrideSettingSummaryProvider;
        private readonly IReadOnlyModel _model;

        public FromDateSettingsLoaderSettingSummaryProvider(DateSettingSummaryProvider dateSettingSummaryProvider, FromSourceLoaderOverrideSettingSummaryProvider loaderOverrideSettingSummaryProvider, IReadOnlyModel model)
        {
            _dateSettingSummaryProvider = dateSettingSummaryProvider;
            _loaderOverrideSettingSummaryProvider = loaderOverrideSettingSummaryProvider;
            _model = model;
        }
        
        public FromDateSettingsLoaderSettingSummary SummarizeSettings(IFromDateSettingsLoader loader)
        {
            // The time zone comes from the shared model rather than from the loader, so the same
            // loader summarizes differently if the model's time zone changes.
            return new FromDateSettingsLoaderSettingSummary(
                _dateSettingSummaryProvider.SummarizeSettings(loader.DateSettings),
                _loaderOverrideSettingSummaryProvider.SummarizeSettings(loader.OverrideSettings),
                (string)_model.TimeZoneId);
        }
    }
}
