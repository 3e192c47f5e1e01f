/*
 * Discards stored Dynamics AX metadata for the three listed AX versions while a data source
 * metadata resource moves from V2017P1R04 to V2017P1R05, leaving an empty NullMetadata entry.
 * CanUpgrade limits Upgrade to SDataSourceMetadata objects, and Upgrade checks their
 * TypeProperties type name against AxMetadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R05
{
    public class FromV2017P1R04ClearAxMetadataUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => DataSourceMetadataResourceVersion.V2017P1R04;
        public Version ToVersion => DataSourceMetadataResourceVersion.V2017P1R05;

        /// <summary>
        /// An iterator that yields the three AX metadata names afresh on each enumeration. Adding
        /// an AX version here is enough to have its metadata cleared too.
        /// </summary>
        static IEnumerable<string> AxMetadata
        {
            get
            {
                yield return "ObmeDor.DataSource.DynamicsAx5.Metadata.DynamicsAx5Metadata, ObmeDor.DataSource.DynamicsAx5";
                yield return "ObmeDor.DataSource.DynamicsAx6.Metadata.DynamicsAx6Metadata, ObmeDor.DataSource.DynamicsAx6";
                yield return "ObmeDor.DataSource.DynamicsAx7.Metadata.DynamicsAx7Metadata, ObmeDor.DataSource.DynamicsAx7";
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            var typeName = typeProperties.ValueAs<string>("AssemblyQualifiedName");
            
            // LINQ Contains compares exact strings, so a null or unlisted type name returns false
            // and the object stays unchanged.
            if (AxMetadata.Contains(typeName))
                ConvertToNullMetadata(json.ValueAs<JsonObject>("TypeProperties"));
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSourceMetadata, ObmeDor.SerializationModel";
        }

        static void ConvertToNullMetadata(JsonObject typeProperties)
        {
            typeProperties["AssemblyQualifiedName"] = "ObmeDor.UI.Resources.NullMetadata, ObmeDor.UI";
            // Emptying "$values" drops every property stored for the AX type, so nothing remains
            // for NullMetadata to misread.
            typeProperties.ValueAs<JsonObject>("Properties")["$values"] = new JsonArray();
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
