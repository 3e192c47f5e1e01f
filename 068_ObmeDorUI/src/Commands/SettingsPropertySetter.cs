/*
 * Applies one settings change to the configured data source. It first fetches the latest metadata
 * for the data source's package, then lets the derived-settings provider turn the property name
 * and raw value into a setting, based on the data source and that metadata. The result is written
 * back with UpdateSetting.
 */
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UICommon.Commands;

namespace ObmeDor.UI.Commands
{
    public class SettingsPropertySetter : ISettingsPropertySetter
    {
        private readonly IConfiguredDataSource dataSource;
        private readonly IDerivedSettingsValueProvider derivedSettingsValueProvider;
        private readonly ILatestDataSourceMetadataProvider dataSourceMetadataProvider;

        public SettingsPropertySetter(
            IConfiguredDataSource dataSource,
            IDerivedSettingsValueProvider derivedSettingsValueProvider,
            ILatestDataSourceMetadataProvider dataSourceMetadataProvider)
        {
            this.dataSource = dataSource;
            this.derivedSettingsValueProvider = derivedSettingsValueProvider;
            this.dataSourceMetadataProvider = dataSourceMetadataProvider;
        }

        /// <summary>
        /// The metadata fetch must finish before the value is derived, because the provider
        /// receives it as input.
        /// </summary>
        public async Task UpdateProperty(string propertyName, string propertyValue)
        {
            // CancellationToken.None means the fetch cannot be cancelled from here.
            var metadata = await dataSourceMetadataProvider
                .GetMetadataAsync(dataSource.PackageId, CancellationToken.None).ConfigureAwait(false);
            dataSource.UpdateSetting(derivedSettingsValueProvider.GetSettingValue(dataSource, metadata, propertyName, propertyValue));
        }
    }
}
