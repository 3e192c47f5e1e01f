/*
 * Sets an empty "CacheKeyGenerations" list on each SDataSource object during the V2017P1R05 to
 * V2017P1R06 step.
 */
using System;

using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R06
{
    public class CacheKeysUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Any existing value is overwritten, not merged. The "$type" names a list of
            // string-to-UInt32 key/value pairs, and "$values" starts as an empty array.
            json["CacheKeyGenerations"] = new JsonObject()
                                              {
                                                  ["$type"] = "System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.UInt32, mscorlib]], mscorlib]], mscorlib",
                                                  ["$values"] = new JsonArray()
                                              };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // The match is on the exact SDataSource class name, and objects of any other class are
            // left alone.
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, "+
                                         "ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion => DataSourceResourceVersion.V2017P1R05;

        public Version ToVersion => DataSourceResourceVersion.V2017P1R06;
    }
}
