/*
 * Builds a data source setting from a configured source, its metadata model, and one property name
 * and value.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Commands {
    public interface IDerivedSettingsValueProvider {
        IDataSourceSetting GetSettingValue(IConfiguredDataSource dataSource, IDataSourceMetadataModel metadataModel, string propertyName, string propertyValue);
    }
}
