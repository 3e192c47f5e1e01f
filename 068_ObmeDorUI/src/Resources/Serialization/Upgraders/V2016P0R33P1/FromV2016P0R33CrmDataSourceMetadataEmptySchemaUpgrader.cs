using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R33P1
{
    /// <summary>
    /// Transform for the JSON for a Dynamics CRM entity table mapping instance,
    /// so that the source data linking data holds an
    /// <see cref="ObmeDor.DataSource.DataSourceEntitySchemaName" /> rather than a
    /// <see cref="ObmeDor.CubeModel.STableId" />
    /// </summary>
    public class FromV2016P0R33CrmDataSourceMetadataEmptySchemaUpgrader : IJObjectUpgrader
    {
        #region IVersionUpgrade Members

        public Version FromVersion => LegacyModellerVersion.V2016P0R33;

        public Version ToVersion => LegacyModellerVersion.V2016P0R33P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // A mapping without a TableId object is left as it is.
            JsonObject tableInfo = json.SafeValueAs<JsonObject>("TableId");

            if (tableInfo != null)
            {
                // Only the table name part of the old table id is kept. Anything else it held is
                // dropped along with TableId.
                json["EntitySchemaName"] = tableInfo["Table"];
                json.Remove("TableId");
            }
        }

        #endregion

        #region IJsonObjectUpgradeTransform Members

        public bool CanUpgrade(string qualifiedClassName)
        {
            // This matches the exact assembly-qualified name, so a type that was renamed or moved
            // to another assembly is not upgraded here.
            return qualifiedClassName == "ObmeDor.DataSources.DynamicsCrm.Metadata.Serialization.SDynamicsCrmEntityTableMapping, ObmeDor.DataSources.DynamicsCrm";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) { throw new NotImplementedException(); }

        #endregion
    }
}
