/*
 * Names WAMP realms: two fixed ones, plus per-data-source realms of the form DataSource.{guid}
 * that DataSourceRealm builds and IsDataSourceRealm recognises.
 */
using System;

namespace Pelvazo.DataSourceProcess.Api.Realms
{
    public static class DataSourceRealms
    {
        public const string ServiceBus = "servicebus";
        public const string Logging = "logging";

        public static bool IsDataSourceRealm(string realm)
        {
            // Needs exactly two dot-separated parts and an ordinal, case-sensitive prefix, so
            // DataSource.x.y fails on count and datasource.{guid} fails on case.
            var parts = realm.Split(new[] { '.' });
            return parts.Length == 2 && parts[0] == "DataSource" && Guid.TryParse(parts[1], out _);
        }

        public static string DataSourceRealm(Guid dataSourceRealmId)
        {
            return $"DataSource.{dataSourceRealmId}";
        }
    }
}
