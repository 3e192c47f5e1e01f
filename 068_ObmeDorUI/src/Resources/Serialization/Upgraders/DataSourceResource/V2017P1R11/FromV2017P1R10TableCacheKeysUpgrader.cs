/*
 * Moves an SDataSource object from V2017P1R10 to V2017P1R11. It keeps the old string-keyed table
 * cache list under a new name and starts an empty list keyed by table id under the old name.
 * Downgrade throws NotSupportedException.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R11
{
    public class FromV2017P1R10TableCacheKeysUpgrader : IJObjectUpgrader
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Must run before the next line, because the next line replaces the
            // TableCacheKeyGenerations value that is copied here.
            json["TablesCacheKeyGenerations"] = json["TableCacheKeyGenerations"];
            // The new $type pairs STableId keys with UInt32 values. It starts empty, so no old
            // entries are carried into it.
            json["TableCacheKeyGenerations"] = new JsonObject
            {
                {"$type", "System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[ObmeDor.SerializationModel.STableId, ObmeDor.SerializationModel],[System.UInt32, mscorlib]], mscorlib]], mscorlib" },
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

        public Version FromVersion { get { return DataSourceResourceVersion.V2017P1R10; } }
        public Version ToVersion { get { return DataSourceResourceVersion.V2017P1R11; } }
    }
}
