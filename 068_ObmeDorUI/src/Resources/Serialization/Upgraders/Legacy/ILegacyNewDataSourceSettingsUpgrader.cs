/*
 * A third upgrader shape with the same four members, kept as its own type in the Legacy namespace.
 */
using System;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.Legacy
{
    public interface ILegacyNewDataSourceSettingsUpgrader
    {
        Version FromVersion { get; }

        Version ToVersion { get; }

        void Upgrade(JsonArray settings);

        bool CanUpgrade(string dataSourceQualifiedClassName);
    }
}
