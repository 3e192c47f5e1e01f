/*
 * Resets the three cache key generation lists of a serialized SDataSource when moving between
 * V2021P2 and V2021P3. Upgrade writes empty lists whose values are Guids, and Downgrade writes
 * empty lists whose values are uint. Existing entries are discarded in both directions rather than
 * converted.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2021P3
{
    public class UpgradeFromV2021P2ClearsCacheGenerations : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Any existing generations are dropped; TableCacheKeyGenerations is keyed by STableId,
            // while the other two lists use string keys.
            json["CacheKeyGenerations"] = new List<KeyValuePair<string, Guid>>();
            json["TableCacheKeyGenerations"] = new List<KeyValuePair<STableId, Guid>>();
            json["TablesCacheKeyGenerations"] = new List<KeyValuePair<string, Guid>>();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Uses the same three keys as Upgrade, with uint values in place of Guid.
            json["CacheKeyGenerations"] = new List<KeyValuePair<string, uint>>();
            json["TableCacheKeyGenerations"] = new List<KeyValuePair<STableId, uint>>();
            json["TablesCacheKeyGenerations"] = new List<KeyValuePair<string, uint>>();
        }

        public Version FromVersion
            => DataSourceResourceVersion.V2021P2;

        public Version ToVersion
            => DataSourceResourceVersion.V2021P3;
    }
}
