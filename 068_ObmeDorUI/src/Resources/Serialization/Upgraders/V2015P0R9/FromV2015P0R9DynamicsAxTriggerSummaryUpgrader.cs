/*
 * Rewrites the two stored trigger summaries of a Dynamics AX data source so that each shows both
 * the AX connection and the SQL connection. Upgrade first checks the data source type, then builds
 * the SQL parts from the SqlConnectionInfo entry in the type properties. It then wraps each old
 * summary and the matching SQL text in a DynamicsAxConnectionInfoSummaryProvider block. Nothing
 * changes for any other data source type.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R9
{
    public class FromV2015P0R9DynamicsAxTriggerSummaryUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => LegacyModellerVersion.V2015P0R9;

        public Version ToVersion => LegacyModellerVersion.V2015P0R10;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Only the DynamicsAx5 and DynamicsAx6 data source types are rewritten; any other
            // value of AssemblyQualifiedName leaves the JSON as it is.
            if (IsDynamicsAxDataSource(json))
            {
                // Both SQL summaries are built here, before UpgradeTriggerSummary checks whether
                // the property holds a value, so the SqlConnectionInfo lookup runs even if that
                // property is null.
                UpgradeTriggerSummary("LastTestConnectionTriggerSummary", json, GetSqlLastTestConnectionTriggerSettingSummary(json));
                UpgradeTriggerSummary("LastRefreshSourceSchemaTriggerSummary", json, GetSqlLastRefreshSchemaTriggerSummary(json));
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // The match is an exact, case-sensitive compare against the full assembly-qualified
            // name, so only SDataSource objects reach Upgrade.
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        private static bool IsDynamicsAxDataSource(JsonObject json)
        {
            // Reads TypeProperties.AssemblyQualifiedName, which names the concrete data source
            // class.
            var qualifiedDataSourceType = json.ValueAs<JsonObject>("TypeProperties").ValueAs<string>("AssemblyQualifiedName");
            return qualifiedDataSourceType == "ObmeDor.DataSource.DynamicsAx5.DynamicsAx5DataSource, ObmeDor.DataSource.DynamicsAx5" ||
                   qualifiedDataSourceType == "ObmeDor.DataSource.DynamicsAx6.DynamicsAx6DataSource, ObmeDor.DataSource.DynamicsAx6";
        }

        private static string GetSqlLastTestConnectionTriggerSettingSummary(JsonObject json)
        {
            var sqlConnectionInfo = GetSqlConnectionInfo(json);

            var server = sqlConnectionInfo.ValueAs<string>("Server");
            var database = sqlConnectionInfo.ValueAs<string>("Database");
            var authentication = sqlConnectionInfo.ValueAs<string>("Authentication");
            var username = sqlConnectionInfo.ValueAs<string>("UserName");
            // The Password field is an object, and only its EncryptedValue string is copied into
            // the summary.
            var password = sqlConnectionInfo.ValueAs<JsonObject>("Password").ValueAs<string>("EncryptedValue");
            var port = sqlConnectionInfo.ValueAs<int>("Port");

            // The continuation lines keep the literal's leading spaces, so the nesting of the text
            // is fixed here and must line up with GetNewTriggerSummary.
            return $@"Type: MsSqlServerConnectionInfo
            Server:
                Type: MsSqlServerConnectionInfo
                    Server:
                        {server}
                    Authentication:
                        {authentication}
                    UserName:
                        {username}
                    Password:
                        {password}
                    Port:
                        {port}
            Database:
                {database}";
        }

        private static string GetSqlLastRefreshSchemaTriggerSummary(JsonObject json)
        {
            var sqlConnectionInfo = GetSqlConnectionInfo(json);

            var server = sqlConnectionInfo.ValueAs<string>("Server");
            var database = sqlConnectionInfo.ValueAs<string>("Database");

            // Unlike the test-connection summary, the refresh summary lists only server and
            // database.
            return @"Type: MsSqlServerConnectionInfo
            Server:
                Type: MsSqlServerConnectionInfo
                    Server:
                        " + server + @"
            Database:
                " + database;
        }

        private static JsonObject GetSqlConnectionInfo(JsonObject json)
        {
            // Properties is stored as a key/value list under "$values". First picks the entry
            // whose Key is "SqlConnectionInfo" and throws if no entry has that key.
            var sqlConnectionInfo = json.ValueAs<JsonObject>("TypeProperties")
                .ValueAs<JsonObject>("Properties")
                .ValueAs<JsonArray>("$values")
                .Values<JsonObject>()
                .First(el => el.ValueAs<string>("Key") == "SqlConnectionInfo")
                .ValueAs<JsonObject>("Value");
            return sqlConnectionInfo;
        }

        private static void UpgradeTriggerSummary(string propertyName, JsonObject json, string sqlTriggerSummary)
        {
            // A null result leaves the property untouched, so an object without a stored summary
            // keeps none.
            var oldTriggerSummary = json.SafeValueAs<string>(propertyName);
            if (oldTriggerSummary != null)
            {
                json[propertyName] = GetNewTriggerSummary(oldTriggerSummary, sqlTriggerSummary);
            }
        }

        private static string GetNewTriggerSummary(string oldTriggerSummary, string sqlTriggerSummary)
        {
            // The old AX summary is placed under DynamicsAxConnectionInfo, and the SQL summary is
            // appended after SqlConnectionInfo.
            return @"Type: DynamicsAxConnectionInfoSummaryProvider
    DynamicsAxConnectionInfo:
        " + IndentLinesExceptFirst(oldTriggerSummary, 2) + @"
    SqlConnectionInfo:
        " + sqlTriggerSummary;
        }

        private static string IndentLinesExceptFirst(string value, int noOfIndents)
        {
            // Each newline gains 4 × noOfIndents spaces, so for 2 the text "A⏎B" becomes "A⏎
            // B". Lines split by any other line ending than Environment.NewLine are not indented.
            return value.Replace(Environment.NewLine, Environment.NewLine + new string(' ', 4 * noOfIndents));
        }
    }
}
