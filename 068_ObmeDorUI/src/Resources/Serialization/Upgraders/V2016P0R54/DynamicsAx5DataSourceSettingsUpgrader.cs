/*
 * Supplies the settings that belong only to one AX data source type. The shared base upgrader
 * appends them after the common SQL and AX settings. Each value is read from the typed property
 * list by key, and a missing value is replaced with a fixed default.
 */
using System.Collections.Generic;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R54
{
    public class DynamicsAx5DataSourceSettingsUpgrader : DynamicsAxDataSourceBaseSettingsUpgrader
    {
        #region Implementation of ITypedPropertiesDataSourceSettingsReader

        public override string DataSourceTypeName
        {
            get { return "ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, ObmeDor.DataSource.DynamicsAx5"; }
        }

        #endregion

        /// <summary>
        /// Subclasses selectively implement this method.
        /// </summary>
        protected override IEnumerable<DataSourceSetting> VersionSpecificSettings(IReadOnlyList<JsonObject> typeProperties)
        {
            // A missing TcpPort becomes 0, and a missing ImpersonateAos becomes false. Because of
            // these defaults, both settings always survive the base class's null filter.
            yield return new DataSourceSetting("TcpPort", GetIntValueSafe("TcpPort", typeProperties) ?? 0);
            yield return new DataSourceSetting("ImpersonateAos", GetBoolValueSafe("ImpersonateAos", typeProperties) ?? false);
        }
    }
}
