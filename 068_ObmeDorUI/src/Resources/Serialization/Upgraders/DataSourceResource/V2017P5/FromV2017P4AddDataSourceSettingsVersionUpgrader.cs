/*
 * Stamps a serialized SDataSourceSettingCollection with Version "1.0" when moving from V2017P4 to
 * V2017P5, leaving objects of other classes unchanged. Downgrade throws NotSupportedException.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P5
{
    //note: the purpose of this upgrader is that we wanted to add versioning to data source settings
    public class FromV2017P4AddDataSourceSettingsVersionUpgrader : IJObjectUpgrader
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Written as a string rather than a number, and it overwrites any Version already
            // present.
            json["Version"] = "1.0";
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == SerializationModel.SDataSourceSettingCollection.ClassName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public Version FromVersion { get { return DataSourceResourceVersion.V2017P4; } }

        public Version ToVersion { get { return DataSourceResourceVersion.V2017P5; } }
    }
}
