/*
 * Moves a serialized SDataSource object from V2017P1R08 to V2017P1R09 by giving it an empty
 * TableCacheKeyGenerations list. CanUpgrade limits the change to that class, and Downgrade throws
 * NotSupportedException.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R09
{
    public class TableCacheKeysUpgrader : IJObjectUpgrader
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Overwrites any existing value. The $type and $values pair describes a list of
            // string-to-UInt32 key-value pairs, which lets the deserializer rebuild the typed
            // list; here the list is empty.
            json["TableCacheKeyGenerations"] = new JsonObject
            {
                {"$type", "System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.UInt32, mscorlib]], mscorlib]], mscorlib" },
                {"$values", new JsonArray() }
            };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == SerializationModel.SDataSource.ClassName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public Version FromVersion { get { return DataSourceResourceVersion.V2017P1R08; } }
        public Version ToVersion { get { return DataSourceResourceVersion.V2017P1R09; } }
    }
}
