/*
 * For Odbc and Ado data sources at the V2016P0R73 to V2016P0R74 step, wraps the
 * DateTimeFormatString setting's value in quote marks at both ends. Upgrade finds that setting's
 * object in the array and edits it in place.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.Legacy;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R74
{
    [UsedImplicitly]
    public class FromV2016P0R73OdbcAdoDateFormatStringUpgrader : ILegacyNewDataSourceSettingsUpgrader
    {
        // Ado And Odbc datasources are affected by this code
        private static readonly string[] SupportedDataSourceTypes =
        {
            "ObmeDor.Source.Odbc.OdbcDataSource, ObmeDor.Source.Odbc",
            "ObmeDor.DataSource.Ado.AdoDataSource, ObmeDor.DataSource.Ado"
        };

        private const string DateTimeFormatStringKey = "DateTimeFormatString";

        public Version FromVersion => LegacyModellerVersion.V2016P0R73;

        public Version ToVersion => LegacyModellerVersion.V2016P0R74;

        public void Upgrade(JsonArray settings)
        {
            // Single throws unless exactly one entry in the array has the DateTimeFormatString
            // key.
            JsonObject? dateTimeFormatSetting = settings
                .Values<JsonObject>()
                .Single(s => s.ValueAs<string>("Key") == DateTimeFormatStringKey);

            var dateTimeFormatString = dateTimeFormatSetting.ValueAs<string>("Value");

            if (dateTimeFormatString.IsNotEmpty())
            {
                // For example, yyyy-MM-dd gains the three characters double quote, single quote,
                // double quote at each end, giving "'"yyyy-MM-dd"'". Values that fail IsNotEmpty
                // are left as they are.
                dateTimeFormatSetting["Value"] = $"\"'\"{dateTimeFormatString}\"'\"";
            }
        }

        public bool CanUpgrade(string dataSourceQualifiedClassName)
        {
            return SupportedDataSourceTypes.Contains(dataSourceQualifiedClassName);
        }
    }
}
