/*
 * Captures the settings that decide a query loader's source schema: the data source id as a
 * string, the source's effective settings after the loader's overrides are applied, and the query
 * text. The query loader builds one when it refreshes its schema and again when checking
 * freshness, then compares the two.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders {
    public class FromDataSourceQueryLoaderRefreshSchemaSettingSummaryBuilder {
        public FromDataSourceQueryLoaderRefreshSchemaSettingSummary BuildSummary(IFromDataSourceQueryLoader loader, System.Threading.CancellationToken cancellationToken) {
            EffectiveOverridableDataSourceSettingsProvider settingsProvider = new EffectiveOverridableDataSourceSettingsProvider();
            IConfiguredDataSource source = loader.DataSource.Resolve();
            DataSourceEffectiveSettings effectiveSettings = settingsProvider.GetOverrideSettingsForDataSource(source, loader.DataSourceSettingsOverrides, cancellationToken);
            FromDataSourceQueryLoaderRefreshSchemaSettingSummary summary = new FromDataSourceQueryLoaderRefreshSchemaSettingSummary(
                DataSourceId: loader.DataSource.Id.ToString(),
                DataSourceRefreshSettings: new DataSourceSummarizedSettings(effectiveSettings.Settings),
                Query: loader.Query
            );
            return summary;
        }
    }
}
