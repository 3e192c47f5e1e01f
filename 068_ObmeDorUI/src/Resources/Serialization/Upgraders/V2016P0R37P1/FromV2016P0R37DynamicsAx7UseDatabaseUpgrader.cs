/*
 * Adds a UseDatabaseDirectly setting with value true to serialized data sources of one specific
 * data source type, as the V2016P0R37 to V2016P0R37P1 step. Upgrade matches the type's
 * assembly-qualified name, then UpgradeProperty looks for the key among the type properties. Only
 * when the key is absent does it append the setting there and to the settings of the last
 * test-connection and last refresh-schema summaries. CanUpgrade limits this to SDataSource
 * objects, and Downgrade is not supported.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P1
{
    public class FromV2016P0R37DynamicsAx7UseDatabaseUpgrader
        : IJObjectUpgrader,
            IJObjectUpgradeTransform
    {
        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R37; }
        }

        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R37P1; }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if (json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName")
                == "ObmeDor.DataSource.DynamicsAx7.DynamicsAx7DataSource, ObmeDor.DataSource.DynamicsAx7"
            )
            {
                UpgradeProperty(json);
            }
        }

        private static void UpgradeProperty(JsonObject json)
        {
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties")
                .ValueAs<JsonObject>("Properties")
                .ValueAs<JsonArray>("$values");

            // The presence check makes a rerun harmless: a data source that already has the key
            // gets no second copy in any list. The summaries are only changed when the type
            // properties lacked the key.
            var exists = typeProperties.Values<JsonObject>()
                .Any(t => t.ValueAs<string>("Key") == "UseDatabaseDirectly");
            if (!exists)
            {
                UpdateTypeProperties(typeProperties);

                UpdateLastTestConnectionSummary(json);
                UpdateLastRefreshSchemaSummary(json);
            }
        }

        private static void UpdateTypeProperties(JsonArray typeProperties)
        {
            var useDatabaseDirectly = CreateUseDatabaseDirectlyProperty();
            // Only the entry in the type properties carries a $type marker; the summary settings
            // get the bare Key/Value pair.
            useDatabaseDirectly.Add("$type", "ObmeDor.SerializationModel.STypeProperty, ObmeDor.SerializationModel");

            typeProperties.Add(useDatabaseDirectly);
        }

        private static void UpdateLastTestConnectionSummary(JsonObject json)
        {
            // Either summary may be absent, and then it is skipped; when present, its
            // Settings.$values array gains the entry.
            var summary = json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary");
            if (summary != null)
            {
                var settings = summary.ValueAs<JsonObject>("Settings")
                    .ValueAs<JsonArray>("$values");

                settings.Add(CreateUseDatabaseDirectlyProperty());
            }
        }

        private static void UpdateLastRefreshSchemaSummary(JsonObject json)
        {
            var summary = json.SafeValueAs<JsonObject>("LastRefreshSourceSchemaSettingSummary");
            if (summary != null)
            {
                var settings = summary.ValueAs<JsonObject>("Settings")
                    .ValueAs<JsonArray>("$values");

                settings.Add(CreateUseDatabaseDirectlyProperty());
            }
        }

        /// <summary>
        /// A new object is built on each call, so each of the three arrays receives its own
        /// instance rather than a shared one.
        /// </summary>
        private static JsonObject CreateUseDatabaseDirectlyProperty()
        {
            var useDatabaseDirectly = new JsonObject
            {
                { "Key", "UseDatabaseDirectly" },
                { "Value",  true}
            };
            return useDatabaseDirectly;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
