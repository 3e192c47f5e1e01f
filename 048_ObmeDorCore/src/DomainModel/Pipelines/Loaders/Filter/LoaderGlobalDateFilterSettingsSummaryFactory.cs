/*
 * Builds the model summary of a loader's global date filter settings. It combines the loader's own
 * choices (column, enabled flag, derive mode) with the date range taken from the model-wide
 * settings.
 */
using System.Globalization;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// Creates model summaries for <see cref="LoaderGlobalDateFilterSettings"/>.
    /// </summary>
    [SingleInstance(As = [typeof(ILoaderGlobalDateFilterSettingsSummaryFactory)])]
    public class LoaderGlobalDateFilterSettingsSummaryFactory : ILoaderGlobalDateFilterSettingsSummaryFactory
    {
        private readonly IGlobalDateFilterSettingsProvider _globalDateFilterSettingsProvider;

        /// <summary>
        /// Instantiates a new instance of <see cref="LoaderGlobalDateFilterSettingsSummaryFactory"/>.
        /// </summary>
        public LoaderGlobalDateFilterSettingsSummaryFactory(
            IGlobalDateFilterSettingsProvider globalDateFilterSettingsProvider)
        {
            _globalDateFilterSettingsProvider = globalDateFilterSettingsProvider;
        }

        /// <inheritdoc />
        public LoaderGlobalDateFilterSettingsSummary? CreateSummary(IReadOnlyModel model,
            LoaderGlobalDateFilterSettings settings)
        {
            var modelGlobalDateFilterSettings = _globalDateFilterSettingsProvider.GetGlobalDateFilterSettings(model);

            // A missing or disabled model-wide filter yields no summary, even when the loader's
            // own settings are enabled.
            if (modelGlobalDateFilterSettings?.Enabled != true)
            {
                return null;
            }

            // Null when no explicit date column is chosen.
            var dateColumn = settings.DateColumn?.Value;
            var deriveFromRelationships = settings.DeriveFromRelationships;
            var enabled = settings.IsEnabled;
            var isDeriveFromRelationshipsEnabled = deriveFromRelationships;
            // The dates come from the model, not the loader. They are formatted as year-month-day
            // in the invariant culture, so the text does not depend on the current culture; month
            // 4, day 9 prints as 04 and 09.
            var startDate = modelGlobalDateFilterSettings.StartDate?
                .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var endDate = modelGlobalDateFilterSettings.EndDate?
                .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

            return new LoaderGlobalDateFilterSettingsSummary(dateColumn, enabled, isDeriveFromRelationshipsEnabled,
                startDate, endDate);
        }
    }
}
