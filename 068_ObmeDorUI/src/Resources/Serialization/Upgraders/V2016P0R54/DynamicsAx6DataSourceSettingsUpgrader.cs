/*
 * Supplies the settings for another AX data source type: two ports, a partition id, impersonation
 * and table-description loading. The base upgrader appends them after the common settings. Every
 * value falls back to a default when its key is absent, so none of these settings is dropped by
 * the base class's null filter.
 */
using System.Collections.Generic;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R54
{
    public class DynamicsAx6DataSourceSettingsUpgrader : DynamicsAxDataSourceBaseSettingsUpgrader
    {
        #region Implementation of ITypedPropertiesDataSourceSettingsReader

        public override string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6"; }
        }

        #endregion

        /// <summary>
        /// Subclasses selectively implement this method.
        /// </summary>
        protected override IEnumerable<DataSourceSetting> VersionSpecificSettings(IReadOnlyList<JsonObject> typeProperties)
        {
            yield return new DataSourceSetting("TcpPort", GetIntValueSafe("TcpPort", typeProperties) ?? 0);
            yield return new DataSourceSetting("WsdlPort", GetIntValueSafe("WsdlPort", typeProperties) ?? 0);
            // PartitionRecId is read as a long. When it is missing, the int literal 0 is promoted
            // to long 0.
            yield return new DataSourceSetting("PartitionRecId", GetLongValueSafe("PartitionRecId", typeProperties) ?? 0);
            yield return new DataSourceSetting("ImpersonateAos", GetBoolValueSafe("ImpersonateAos", typeProperties) ?? false);
            // LoadTableDescriptions defaults to false when it is absent.
            yield return new DataSourceSetting("LoadTableDescriptions", GetBoolValueSafe("LoadTableDescriptions", typeProperties) ?? false);
        }
    }
}
