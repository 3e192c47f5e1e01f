/*
 * Appends four service-related entries (UseService, ServiceDomain, ServiceUserName,
 * ServicePassword) to a data source's key/value settings array during the V2017P1R02 to V2017P1R03
 * step. CanUpgrade limits this to two exact data source class names. Upgrade only appends, so the
 * caller must pass the settings array of a matching data source.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R03
{
    using DataSourceResource.V2017P1R02;

    public class FromV2017P1R02SageX3DataSourceSettingsUpgrader : ILegacyDataSourceSettingsAndSummaryUpgrader
    {
        public Version FromVersion => DataSourceResourceVersion.V2017P1R02;

        public Version ToVersion => DataSourceResourceVersion.V2017P1R03;

        public void Upgrade(JsonArray settings)
        {
            // Nothing checks for keys that are already present, so each call appends all four
            // entries again, in this fixed order.
            settings.Add(new JsonObject
                             {
                                 ["Key"] = "UseService",
                                 ["Value"] = false,
                             });
            settings.Add(new JsonObject
                             {
                                 ["Key"] = "ServiceDomain",
                                 ["Value"] = "",
                             });
            settings.Add(new JsonObject
                             {
                                 ["Key"] = "ServiceUserName",
                                 ["Value"] = "",
                             });
            // This entry gets a fixed literal value, which is stored as it stands.
            settings.Add(new JsonObject
                             {
                                 ["Key"] = "ServicePassword",
                                 ["Value"] = "q0PBhmt9vYJZQxyaQfkKDK67tPBHzeFw",
                             });
        }

        public bool CanUpgrade(string dataSourceQualifiedClassName)
        {
            // Either of the two exact class names qualifies, and any other string returns false.
            return dataSourceQualifiedClassName == "ObmeDor.DataSource.SageX3.MsSqlServer.SageX3DataSource, "+
                                                   "ObmeDor.DataSource.SageX3.MsSqlServer" ||
                   dataSourceQualifiedClassName == "ObmeDor.DataSource.SageX3Oracle.SageX3OracleDataSource, "+
                                                   "ObmeDor.DataSource.SageX3Oracle";
        }
    }
}
