/*
 * Shortens the assembly part of a serialized data source's class name on the way to V2017P2R04 by
 * rewriting TypeProperties.AssemblyQualifiedName in place. Downgrade is not supported.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P2R04
{
    using System;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;
    using Pelvazo.Text;

    public class FromV2017P2R03DataSourceQualifiedTypeNameUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // TypeProperties and its AssemblyQualifiedName string are read without null guards, so
            // every matching object must have both. The new value is written back to the same key.
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            // Only the last occurrence is shortened. For example, "X,
            // ObmeDor.DataSource.Sql" becomes "X, DataSource.Sql", and any earlier
            // occurrence stays as it is.
            typeProperties["AssemblyQualifiedName"] = typeProperties.ValueAs<string>("AssemblyQualifiedName").ReplaceLastOccurrence("ObmeDor.DataSource.", "DataSource.");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public Version FromVersion => DataSourceResourceVersion.V2017P2R03;
        public Version ToVersion => DataSourceResourceVersion.V2017P2R04;
    }
}
