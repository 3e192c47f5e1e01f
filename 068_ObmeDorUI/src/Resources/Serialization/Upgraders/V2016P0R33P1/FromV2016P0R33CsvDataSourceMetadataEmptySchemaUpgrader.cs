using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R33P1
{
    /// <summary>
    /// Transform for the JSON for the type properties of a CSV data source,
    /// so that its stream name mappings are keyed by table name rather than by a
    /// <see cref="ObmeDor.CubeModel.STableId" />
    /// </summary>
    public class FromV2016P0R33CsvDataSourceMetadataEmptySchemaUpgrader : IJObjectUpgrader
    {
        #region IVersionUpgrade Members

        private const string CsvDataSourceType = "ObmeDor.DataSource.Csv.CsvDataSource, ObmeDor.DataSource.Csv";

        public Version FromVersion => LegacyModellerVersion.V2016P0R33;

        public Version ToVersion => LegacyModellerVersion.V2016P0R33P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The type properties of every data source kind reach this upgrader, and only those of
            // the CSV source are changed.
            if (json.ValueAs<string>("AssemblyQualifiedName") != CsvDataSourceType)
                return;
            
            // Properties is stored as a list of key/value objects, so each entry's Key holds the
            // property name.
            foreach (JsonObject property in json.ValueAs<JsonObject>("Properties").ValueAs<JsonArray>("$values"))
            {
                // We're only interested in the stream name mappings
                if (property.ValueAs<string>("Key") != "StreamNamesByTableId")
                    continue;

                // The source definition for this property has changed, so we need to
                // alter the JSON to match the new format

                property["Key"] = "StreamNamesByTable";

                // The key is renamed before this check, so a property with no value still gets the
                // new name.
                JsonObject streamNamesByTable = property.SafeValueAs<JsonObject>("Value");

                if (streamNamesByTable == null)
                    continue;

                // We changed the class used to store the values of the property and also moved 
                // the class to a new assembly
                streamNamesByTable["$type"] =
                    "System.Collections.Generic.List`1[[ObmeDor.DataSource.Csv.Serialization.SCsvStreamTableMapping, ObmeDor.DataSource.Csv]], mscorlib";

                // This used to be a TableDataSourceMapping's serialised data, but is now
                // the definition of an SCsvStreamTableMapping
                foreach (JsonObject streamNameMapping in streamNamesByTable.ValueAs<JsonArray>("$values")
                                                                           .Values<JsonObject>())
                    UpgradeStreamNameMapping(streamNameMapping);
            }
        }

        /// <summary>
        /// Rewrites one old key/value entry, whose Key was a table id object, as an
        /// SCsvStreamTableMapping. For example, {Key:{Table:"Orders",...},Value:"orders.csv"}
        /// becomes {TableName:"Orders",StreamName:"orders.csv"}, and the rest of the table id is
        /// discarded.
        /// </summary>
        private static void UpgradeStreamNameMapping(JsonObject streamNameMapping)
        {
            // Create a data source table reference
            streamNameMapping["$type"] =
                "ObmeDor.DataSource.Csv.Serialization.SCsvStreamTableMapping, ObmeDor.DataSource.Csv";

            // Move the old table id data across to the new table name property
            streamNameMapping["TableName"] = streamNameMapping.ValueAs<JsonObject>("Key")["Table"];

            // Rename stream name property
            streamNameMapping["StreamName"] = streamNameMapping["Value"];

            // Remove old data
            streamNameMapping.Remove("Key");
            // Key and Value are removed only after both have been copied, because the new
            // properties are read from them.
            streamNameMapping.Remove("Value");
        }

        #endregion

        #region IJsonObjectUpgradeTransform Members

        public bool CanUpgrade(string qualifiedClassName)
        {
            // The CSV data source is not named in this match. The check at the start of Upgrade is
            // what limits the change to CSV.
            return qualifiedClassName == "ObmeDor.SerializationModel.STypeProperties, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) { throw new NotImplementedException(); }

        #endregion
    }
}
