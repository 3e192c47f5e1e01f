/*
 * Drops the Name property from a serialized SDataSource when moving from V2017P1R11 to V2017P2R01.
 * Objects of other classes are left as they are, and Downgrade throws NotSupportedException.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P2R01
{
    public class FromV2017P1R11NameUpgrader : IJObjectUpgrader
    {
        public Version FromVersion
        {
            get { return DataSourceResourceVersion.V2017P1R11; }
        }

        public Version ToVersion
        {
            get { return DataSourceResourceVersion.V2017P2R01; }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The value is thrown away rather than moved, so no later step can read it back.
            json.Remove("Name");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == SerializationModel.SDataSource.ClassName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
