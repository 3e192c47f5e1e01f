/*
 * Rewrites a serialized SDataSource JSON object from the V2016P0R06 shape to the V2016P0R07 shape.
 * Upgrade reads the old AdditionalDataSources list and wraps each entry in a new
 * SAdditionalDataSource object keyed by that entry's Name. It nests the wrapped list under a new
 * SMultipleDataSourceSettings object whose Code is the parent's own Name. It then removes the old
 * AdditionalDataSources and Code properties from the parent. Downgrade always throws.
 */
#nullable disable

using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Serialization;
using Pelvazo.Utilities;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R07
    {
    public class FromV2016P0R06MultipleDataSourceSettingsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
        {
        public global::System.Version FromVersion
            {
            get { return LegacyModellerVersion.V2016P0R06; }
            }

        public global::System.Version ToVersion
            {
            get { return LegacyModellerVersion.V2016P0R07; }
            }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
            {
            var additionalDataSources = GetAdditionalDataSources(json);

            // When there are no entries the key is still written, with a null value.
            json["MultipleDataSourceSettings"] = additionalDataSources.Any() ? CreateAdditionalDataSourceSettings(GetDataSourceName(json), additionalDataSources) : null;
            // This removal runs only after GetAdditionalDataSources has read its entries through
            // CloneAndClearIds and materialized them.
            json.Remove("AdditionalDataSources");
            json.Remove("Code");
            }

        /// <summary>
        /// The default data source name moves to the parent object because it is no longer part of the collection of additional data sources.
        /// </summary>
        private static JsonObject CreateAdditionalDataSourceSettings(string dataSourceName, IReadOnlyList<JsonObject> additionalDataSourceReferences)
            {
            var json = CreateJsonObject("ObmeDor.SerializationModel.SMultipleDataSourceSettings, ObmeDor.SerializationModel");

            json["Code"] = dataSourceName;
            json["AdditionalDataSources"] = CreateAdditionalDataSources(additionalDataSourceReferences);

            return json;
            }

        private static string GetDataSourceName(JsonObject json)
            {
            return json.ValueAs<string>("Name");
            }

        private static IReadOnlyList<JsonObject> GetAdditionalDataSources(JsonObject json)
            {
            // Entries come from the "$values" array of the old list object. ToArray materializes
            // them, so Any and the later Select both see the same items.
            return json.ValueAs<JsonObject>("AdditionalDataSources")
                .Safe(j => j.ValueAs<JsonArray>("$values").CloneAndClearIds().Values<JsonObject>())
                .EmptyIfNull()
                .ToArray();
            }

        private static JsonObject CreateAdditionalDataSources(IEnumerable<JsonObject> additionalDataSourceReferences)
            {
            var json = CreateJsonObject("System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SAdditionalDataSource, ObmeDor.SerializationModel]], mscorlib");

            json["$values"] = new JsonArray(additionalDataSourceReferences.Select(CreateAdditionalDataSource));

            return json;
            }

        private static JsonObject CreateAdditionalDataSource(JsonObject json)
            {
            var additionalData = CreateJsonObject("ObmeDor.SerializationModel.SAdditionalDataSource, ObmeDor.SerializationModel");

            // For example, an entry with Name "Sales" becomes an SAdditionalDataSource with Code
            // "Sales" and DataSourceReference set to the whole entry, so the name is stored twice.
            additionalData["Code"] = json["Name"];
            additionalData["DataSourceReference"] = json;

            return additionalData;
            }

        private static JsonObject CreateJsonObject(string jsonType)
            {
            var jObj = new JsonObject();
            jObj.Add("$type", jsonType);
            return jObj;
            }

        public bool CanUpgrade(string qualifiedClassName)
            {
            // The upgrade is routed here only for SDataSource objects.
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
            }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
            {
            throw new global::System.NotSupportedException();
            }
        }
    }
