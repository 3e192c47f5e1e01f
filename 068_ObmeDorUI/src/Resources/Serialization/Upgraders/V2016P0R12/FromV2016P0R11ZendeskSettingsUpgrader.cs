/*
 * Moves Zendesk custom ticket field titles out of a SFromDataSourceTableLoader's data source
 * settings and into its schema metadata, for the V2016P0R11 to V2016P0R12 step. Upgrade changes
 * nothing unless DataSourceSettings and its TypeProperties are both present and the settings type
 * is the Zendesk one. It then writes the titles into SourceSchema and into each source table
 * schema, drops DataSourceSettings, and rewrites the settings type named in the trigger summary.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R12
{
    public class FromV2016P0R11ZendeskSettingsUpgrader : IJObjectUpgrader
    {
        public Version FromVersion { get { return LegacyModellerVersion.V2016P0R11; } }
        public Version ToVersion { get { return LegacyModellerVersion.V2016P0R12; } }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var dataSourceSettings = json.SafeValueAs<JsonObject>("DataSourceSettings");

            if (dataSourceSettings == null)
                return;

            var typeProperties = dataSourceSettings.SafeValueAs<JsonObject>("TypeProperties");

            if (typeProperties == null)
                return;

            if (typeProperties.ValueAs<string>("AssemblyQualifiedName") != "ObmeDor.DataSource.Zendesk.ZendeskDataSourceSettings, ObmeDor.DataSource.Zendesk")
                return;

            // The titles come from the value of the first property entry, and ElementAt(0) throws
            // if that array is empty; ToString stores them as text, not as a nested object.
            var metadata = typeProperties
                .ValueAs<JsonObject>("Properties").ValueAs<JsonArray>("$values")
                .Values<JsonObject>()
                .ElementAt(0).ValueAs<JsonObject>("Value")
                .ValueAs<JsonObject>("CustomTicketFieldTitles").ToString();

            // The same metadata string is written into the top-level schema and into every source
            // table schema in the loop below.
            json.ValueAs<JsonObject>("SourceSchema")["Metadata"] = metadata;

            var tableSchemas = json.ValueAs<JsonObject>("DataSupplierSourceTableSchemas")
                .ValueAs<JsonObject>("SourceTables").ValueAs<JsonArray>("$values").Values<JsonObject>();

            foreach (var tableSchema in tableSchemas)
                tableSchema.ValueAs<JsonObject>("SourceTableSchema")["Metadata"] = metadata;

            // The removal has to come after the metadata is read, because the titles are taken
            // from inside DataSourceSettings.
            json.Remove("DataSourceSettings");
            // Only the exact text "Type: ZendeskDataSourceSettings" is replaced; a summary without
            // it is written back unchanged.
            json["LastSourceSchemaTriggerSummary"] = json.ValueAs<string>("LastSourceSchemaTriggerSummary")
                .Replace("Type: ZendeskDataSourceSettings", "Type: EmptyDataSourceSettings");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotImplementedException();
    }
}
