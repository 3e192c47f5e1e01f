/*
 * Discards stored Dynamics CRM metadata while a data source metadata resource moves from
 * V2017P1R02 to V2017P1R03, leaving an empty NullMetadata entry in its place. CanUpgrade limits
 * Upgrade to SDataSourceMetadata objects, whose TypeProperties child carries the metadata type
 * name and its property values.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R03
{
    /// <summary>
    /// CRM metadata needs to be regenerated, so any existing preserved metadata is no longer valid, NullMetadata is used until the data source is tested/refreshed
    /// </summary>
    public class FromV2017P1R02ClearCrmMetadataUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => DataSourceMetadataResourceVersion.V2017P1R02;
        public Version ToVersion => DataSourceMetadataResourceVersion.V2017P1R03;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            var typeName = typeProperties.ValueAs<string>("AssemblyQualifiedName");
            
            // Only this exact CRM metadata name is converted; any other metadata type is left as
            // it is.
            if (typeName == "ObmeDor.DataSource.DynamicsCrm.Metadata.DynamicsCrmMetadata, ObmeDor.DataSource.DynamicsCrm")
                ConvertToNullMetadata(json.ValueAs<JsonObject>("TypeProperties"));
        }

        static void ConvertToNullMetadata(JsonObject typeProperties)
        {
            typeProperties["AssemblyQualifiedName"] = "ObmeDor.UI.Resources.NullMetadata, ObmeDor.UI";
            // Emptying "$values" drops every property stored for the CRM type, so nothing remains
            // for NullMetadata to misread.
            typeProperties.ValueAs<JsonObject>("Properties")["$values"] = new JsonArray();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSourceMetadata, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
