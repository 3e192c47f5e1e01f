/*
 * Turns the Dynamics Marketing data source's old typed property entries into key/value settings
 * for the V2016P0R15 to V2016P0R16 step. Url is copied as plain text, and RefreshToken is taken
 * from its EncryptedValue field.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R16
{
    public class DynamicsMarketingDataSourceUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
    {
        public string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.DynamicsMarketing.DynamicsMarketingDataSource, ObmeDor.DataSource.DynamicsMarketing"; }
        }

        public global::System.Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R15; }
        }

        public global::System.Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R16; }
        }

        /// <summary>
        /// This is a lazy iterator, so nothing is read until the caller enumerates it. Each Single
        /// throws if its key is missing from typeProperties or appears more than once.
        /// </summary>
        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
        {
            yield return new DataSourceSetting("Url",
                typeProperties.Single(t => t.ValueAs<string>("Key") == "Url").SafeValueAs<string>("Value"));
            // RefreshToken's Value is an object rather than a string, and only its EncryptedValue
            // text is carried over.
            yield return new DataSourceSetting("RefreshToken",
                typeProperties.Single(t => t.ValueAs<string>("Key") == "RefreshToken").ValueAs<JsonObject>("Value").SafeValueAs<string>("EncryptedValue"));
        }
    }
}
