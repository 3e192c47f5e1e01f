/*
 * Supplies the settings for a third AX data source type: a client id, direct database use, a
 * partition id and a data service page size. The base upgrader appends them after the common
 * settings. Each value has a default, so none is dropped by the base class's null filter.
 */
using System.Collections.Generic;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R54
{
    public class DynamicsAx7DataSourceSettingsUpgrader : DynamicsAxDataSourceBaseSettingsUpgrader
    {
        #region Implementation of ITypedPropertiesDataSourceSettingsReader

        public override string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7"; }
        }

        #endregion

        /// <summary>
        /// Subclasses selectively implement this method.
        /// </summary>
        protected override IEnumerable<DataSourceSetting> VersionSpecificSettings(IReadOnlyList<JsonObject> typeProperties)
        {
            // A missing AxClientId becomes an empty string rather than null, so the setting is
            // kept.
            yield return new DataSourceSetting("AxClientId", GetStringValueSafe("AxClientId", typeProperties) ?? string.Empty);
            yield return new DataSourceSetting("UseDatabaseDirectly", GetBoolValueSafe("UseDatabaseDirectly", typeProperties) ?? false);
            yield return new DataSourceSetting("PartitionRecId", GetLongValueSafe("PartitionRecId", typeProperties) ?? 0);
            // A missing page size gives 50000. A stored value, such as 1000, is kept as it is.
            yield return new DataSourceSetting("DataServicePageSize", GetLongValueSafe("DataServicePageSize", typeProperties) ?? 50000);
        }
    }
}
