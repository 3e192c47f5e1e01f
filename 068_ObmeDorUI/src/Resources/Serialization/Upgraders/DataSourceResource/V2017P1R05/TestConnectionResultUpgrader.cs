/*
 * Replaces the single connection status object stored on an SDataSource with a typed list holding
 * one test connection result, for the V2017P1R04 to V2017P1R05 step. Upgrade reads the old
 * "LastKnownConnectionStatus" object and turns its flags into a status word through GetStatusType.
 * It then overwrites the property with a list whose one item carries that type, an empty key and
 * the old message.
 */
using System;

using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R05
{
    public class TestConnectionResultUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private const string LastKnownConnectionStatus = "LastKnownConnectionStatus";

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var status = json.SafeValueAs<JsonObject>(LastKnownConnectionStatus);

            // When no status object is found, the data source is left as it is instead of being
            // given an empty list.
            if (status == null)
            {
                return;
            }

            // The outer "$type" names a generic list of STestConnectionResult, and "$values" holds
            // its only item.
            json[LastKnownConnectionStatus] =
                new JsonObject()
                    {
                        ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.STestConnectionResult, ObmeDor.SerializationModel]], mscorlib",
                        ["$values"] = new JsonArray
                        {
                            new JsonObject
                            {
                                ["$type"] = "ObmeDor.SerializationModel.STestConnectionResult, ObmeDor.SerializationModel",
                                ["Type"] = GetStatusType(status),
                                ["Key"] = string.Empty,
                                ["Message"] = status.ValueAs<string>("Message")
                            },
                        },
                    };
        }

        /// <summary>
        /// WasSuccessful true with Warning true gives "Warning", and true with false gives
        /// "Success". WasSuccessful false gives "Failed" whatever Warning holds.
        /// </summary>
        private static string GetStatusType(JsonObject status)
        {
            if (status.ValueAs<bool>("WasSuccessful"))
            {
                if (status.SafeValueAs<bool>("Warning"))
                {
                    return "Warning";
                }

                return "Success";
            }

            return "Failed";
        }

        public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion => DataSourceResourceVersion.V2017P1R04;

        public Version ToVersion => DataSourceResourceVersion.V2017P1R05;
    }
}
