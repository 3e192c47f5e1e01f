/*
 * Same members as IDataSourceSettingsAndSummaryUpgrader, but a distinct type, so an implementation
 * of one does not count as the other.
 */
using System;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource
{
    public interface ILegacyDataSourceSettingsAndSummaryUpgrader
    {
        Version FromVersion { get; }

        Version ToVersion { get; }

        void Upgrade(JsonArray settings);

        bool CanUpgrade(string dataSourceQualifiedClassName);
    }
}
