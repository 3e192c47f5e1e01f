/*
 * Provides a no-op data source step from V2021P3 to V2022P1. Upgrade and Downgrade do nothing, and
 * CanUpgrade returns false for every class name, so this step transforms no object.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace  ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P1
{
    public class FromV2021P3EmptyUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
            => DataSourceResourceVersion.V2021P3;

        public Version ToVersion
            => DataSourceResourceVersion.V2022P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger) { }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return false;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) { }
    }
}
