/*
 * Maps the OData data source's old typed property entries to settings for the V2016P0R15 to
 * V2016P0R16 step, yielding Url, UserName and Password in that order. Url and UserName come
 * straight from each entry's Value, while Password's Value is an object whose EncryptedValue
 * string is carried over still encrypted.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R16
{
    public class ODataDataSourceUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
    {
        public string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.OData.ODataDataSource, ObmeDor.DataSource.OData"; }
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
        /// This is evaluated lazily, one setting per MoveNext. Each Single throws when its key is
        /// missing or occurs more than once, so a failure surfaces only when the caller reaches
        /// that setting.
        /// </summary>
        public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
        {
            yield return new DataSourceSetting("Url",
                                               typeProperties.Single(t => t.ValueAs<string>("Key") == "Url").SafeValueAs<string>("Value"));
            yield return new DataSourceSetting("UserName",
                                               typeProperties.Single(t => t.ValueAs<string>("Key") == "UserName").SafeValueAs<string>("Value"));
            yield return new DataSourceSetting("Password", typeProperties.Single(t => t.ValueAs<string>("Key") == "Password")
                                                  .ValueAs<JsonObject>("Value").SafeValueAs<string>("EncryptedValue"));
        }
    }
}
