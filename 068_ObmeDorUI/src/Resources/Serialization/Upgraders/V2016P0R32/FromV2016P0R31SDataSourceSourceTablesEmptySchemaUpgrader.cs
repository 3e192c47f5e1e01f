/*
 * Clears the schema of every table id in the source tables of certain schema-less data sources
 * when moving from V2016P0R31 to V2016P0R32. Upgrade reads the data source type from
 * TypeProperties and continues only when that name is in the list of types to upgrade.
 * UpgradeSourceTables then walks each table mapping and sets the schema on its own table id and on
 * each related table id. For example, one mapping with two related ids gets three schema writes.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R32
{
    /// <summary>
    /// Transform for the JSON for a <see cref="ObmeDor.SerializationModel.SDataSource" /> instance,
    /// so that the table ids of the source tables of schema-less data sources
    /// hold an empty schema
    /// </summary>
    public class FromV2016P0R31SDataSourceSourceTablesEmptySchemaUpgrader : IJObjectUpgrader
    {
        #region IVersionUpgrade Members

        /// <summary>
        /// Assembly-qualified names of the data source types affected; any other type passes
        /// through unchanged.
        /// </summary>
        private static readonly string[] TypesToUpgrade = new string[]
        {
            "ObmeDor.DataSource.Excel.ExcelDataSource, ObmeDor.DataSource.Excel",
            "ObmeDor.DataSource.Csv.CsvDataSource, ObmeDor.DataSource.Csv",
            "ObmeDor.DataSource.Zendesk.ZendeskDataSource, ObmeDor.DataSource.Zendesk",
            "ObmeDor.DataSources.DynamicsCrm.DynamicsCrmDataSource, ObmeDor.DataSources.DynamicsCrm",
            "ObmeDor.DataSource.OData.ODataDataSource, ObmeDor.DataSource.OData",
            "ObmeDor.DataSource.ODataAzureMarketplace.ODataAzureMarketplaceDataSource, ObmeDor.DataSource.ODataAzureMarketplace",
            "ObmeDor.DataSource.DynamicsMarketing.DynamicsMarketingDataSource, ObmeDor.DataSource.DynamicsMarketing"
        };

        public Version FromVersion => LegacyModellerVersion.V2016P0R31;

        public Version ToVersion => LegacyModellerVersion.V2016P0R32;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            string assemblyQualifiedName = json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName");
            // An exact match on the full name, so the same type written with a different assembly
            // name is skipped.
            if (!TypesToUpgrade.Contains(assemblyQualifiedName))
                return;
            UpgradeSourceTables(json);
        }

        private static void UpgradeSourceTables(JsonObject json)
        {
            JsonObject sourceTableInfo = json.SafeValueAs<JsonObject>("SourceTables");

            // A data source with no SourceTables entry is left as is.
            if (sourceTableInfo == null)
                return;

            // Mappings are read from the serialized array stored under "$values" in Tables.
            var tableMappings = sourceTableInfo.ValueAs<JsonObject>("Tables").ValueAs<JsonArray>("$values").Values<JsonObject>();
            foreach (JsonObject tableMapping in tableMappings)
            {
                UpgradeTableId(tableMapping.ValueAs<JsonObject>("TableId"));
                
                // Related table ids use the same array layout, and each one gets the same
                // treatment as the mapping's own table id.
                var relatedTableMappingIds = tableMapping.ValueAs<JsonObject>("RelatedTableIds").ValueAs<JsonArray>("$values").Values<JsonObject>();
                foreach (JsonObject relatedTableMappingId in relatedTableMappingIds)
                    UpgradeTableId(relatedTableMappingId);
            }
        }

        private static void UpgradeTableId(JsonObject tableId)
        {
            // Writes an empty schema whether or not a schema was already stored.
            tableId["Schema"] = "";
        }

        #endregion

        #region IJsonObjectUpgradeTransform Members

        /// <summary>
        /// Only SDataSource JSON reaches Upgrade; the type check inside then narrows it further.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        /// <summary>
        /// Like the other upgraders, Downgrade always throws.
        /// </summary>
        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) { throw new NotImplementedException(); }

        #endregion
    }
}
