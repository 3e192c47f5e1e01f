/*
 * Replaces the typed property list of a serialized source table schema with one Metadata string
 * when upgrading from V2016P0R04 to V2016P0R05. Upgrade reads the schema's assembly-qualified name
 * from TypeProperties and builds metadata text for the Dynamics CRM and Dynamics AX kinds. It then
 * clears the property list for every kind. Any other kind loses its properties and gets no
 * Metadata.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using System;
using System.Linq;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R05
{
    public class FromV2016P0R4SourceTableSchemaUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// This fallback metadata text is used for an AX schema whose first property value is null,
        /// and it carries only a $type.
        /// </summary>
        private const string EmptyAxMetadata = "{\"$type\": \"ObmeDor.DataSources.DynamicsAx.Metadata.Serialization.SDynamicsAxSourceTableMetadata, ObmeDor.DataSources.DynamicsAx\"\r\n}";

        public Version FromVersion => LegacyModellerVersion.V2016P0R04;

        public Version ToVersion => LegacyModellerVersion.V2016P0R05;

        public void Upgrade(
            JsonObject json,
            IUpgradeMessageLogger logger)
        {
            JsonObject typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            string value = typeProperties.ValueAs<string>("AssemblyQualifiedName");
            string metadata = null;
            JsonArray jsonArray = typeProperties.ValueAs<JsonObject>("Properties").ValueAs<JsonArray>("$values");
            if (value == "ObmeDor.DataSources.DynamicsCrm.DynamicsCrmSourceTableSchema, ObmeDor.DataSources.DynamicsCrm")
            {
                // For CRM, the first property's Value is taken as text without change, and a null
                // Value leaves metadata null. ElementAt(0) throws if the array is empty.
                metadata = jsonArray.Values<JsonObject>().ElementAt(0)["Value"]?.ToString();
            }
            else if (value == "ObmeDor.DataSources.DynamicsAx.DynamicsAxSourceTableSchema, ObmeDor.DataSources.DynamicsAx")
            {
                object tableIdValue = jsonArray.Values<JsonObject>().ElementAt(0)["Value"];
                if (tableIdValue != null)
                {
                    // The text form of the value is rewritten in two steps: the SAxTableId type
                    // name becomes the SDynamicsAxSourceTableMetadata type name, and every quoted
                    // "Value" key becomes "AxTableId". So text with "Value": 5 ends up with
                    // "AxTableId": 5.
                    metadata = tableIdValue.ToString().Replace("ObmeDor.DataSources.DynamicsAx.Metadata.Serialization.SAxTableId, ObmeDor.DataSources.DynamicsAx", "ObmeDor.DataSources.DynamicsAx.Metadata.Serialization.SDynamicsAxSourceTableMetadata, ObmeDor.DataSources.DynamicsAx").Replace("\"Value\"", "\"AxTableId\"");
                }
                else
                {
                    metadata = EmptyAxMetadata;
                }
            }
            // The list is cleared in every case, including unrecognized kinds, and only after the
            // first value has been read.
            jsonArray.Clear();
            if (metadata != null)
            {
                // Metadata is stored as a JSON string, not as a nested object.
                json["Metadata"] = (object)metadata;
            }
        }

        public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SSourceTableSchema, ObmeDor.SerializationModel";

        public void Downgrade(
            JsonObject json,
            IUpgradeMessageLogger logger)
        {
            // Downgrade always throws, so this upgrade cannot be reversed.
            throw new NotSupportedException();
        }
    }
}
