/*
 * Describes one settings upgrade step from FromVersion to ToVersion, with CanUpgrade filtering by
 * qualified data source class name.
 */
using System;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource
{
    public interface IDataSourceSettingsAndSummaryUpgrader
    {
        Version FromVersion { get; }

        Version ToVersion { get; }

        void Upgrade(JsonArray settings);

        bool CanUpgrade(string dataSourceQualifiedClassName);
    }
}
