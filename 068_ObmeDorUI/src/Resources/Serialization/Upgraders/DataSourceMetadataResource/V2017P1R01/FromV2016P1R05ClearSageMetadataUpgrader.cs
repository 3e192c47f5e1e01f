using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R01
{
    /// <summary>
    /// Special case convert SSageX3Metadata to NullMetadata.
    /// - Since this data source type is being removed, we don't attempt to do a full metadata upgrade.
    /// - If we didn't do this, subsequent upgraders that are trying to process/deserialize the metadata would fail.
    /// </summary>
    public class FromV2016P1R05ClearSageMetadataUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => DataSourceMetadataResourceVersion.V2016P1R05;
        /// <summary>
        /// This step jumps straight from 2016.1 R05 to 2017.1 R01. The name checked below is the
        /// SageX3Common one that the R03 to R04 rename produces.
        /// </summary>
        public Version ToVersion => DataSourceMetadataResourceVersion.V2017P1R01;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            var typeName = typeProperties.ValueAs<string>("AssemblyQualifiedName");
            
            // Metadata still under the old SageX3 assembly name does not match here; it relies on
            // the earlier rename having run.
            if (typeName == "ObmeDor.DataSource.SageX3Common.Metadata.SageX3Metadata, ObmeDor.DataSource.SageX3Common")
                ConvertToNullMetadata(json.ValueAs<JsonObject>("TypeProperties"));
        }

        /// <summary>
        /// Changes the type to NullMetadata and empties Properties, so later upgraders do not try
        /// to deserialize SageX3 metadata.
        /// </summary>
        static void ConvertToNullMetadata(JsonObject typeProperties)
        {
            typeProperties["AssemblyQualifiedName"] = "ObmeDor.UI.Resources.NullMetadata, ObmeDor.UI";
            typeProperties.ValueAs<JsonObject>("Properties")["$values"] = new JsonArray();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSourceMetadata, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
