/*
 * Discards stored Sage 300 metadata while a data source metadata resource moves from V2017P1R01 to
 * V2017P1R02, leaving an empty NullMetadata entry in its place. CanUpgrade limits Upgrade to
 * SDataSourceMetadata objects, whose TypeProperties child carries the metadata type name and its
 * property values.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R02
{
    /// <summary>
    /// Metadata browsing support for Sage 300 is being removed, so any existing Sage 300 data sources need to have their metadata cleared.
    /// </summary>
    public class FromV2017P1R01ClearSage300MetadataUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => DataSourceMetadataResourceVersion.V2017P1R01;
        public Version ToVersion => DataSourceMetadataResourceVersion.V2017P1R02;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            var typeName = typeProperties.ValueAs<string>("AssemblyQualifiedName");
            
            // The comparison is exact, so every other metadata type passes through unchanged.
            if (typeName == "ObmeDor.DataSource.Sage300.Sage300Metadata, ObmeDor.DataSource.Sage300")
                ConvertToNullMetadata(json.ValueAs<JsonObject>("TypeProperties"));
        }

        static void ConvertToNullMetadata(JsonObject typeProperties)
        {
            typeProperties["AssemblyQualifiedName"] = "ObmeDor.UI.Resources.NullMetadata, ObmeDor.UI";
            // The old type's property list is swapped for an empty array, so none of its stored
            // values remain under the NullMetadata type.
            typeProperties.ValueAs<JsonObject>("Properties")["$values"] = new JsonArray();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSourceMetadata, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
