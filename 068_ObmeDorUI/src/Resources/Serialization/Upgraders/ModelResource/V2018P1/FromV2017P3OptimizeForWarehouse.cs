/*
 * Upgrades a serialized SModel from V2017P3 to V2018P1 by making sure an OptimizeForWarehouse flag
 * exists.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2018P1
{
    public class FromV2017P3OptimizeForWarehouse : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2017P3;
        public Version ToVersion => ModelResourceVersion.V2018P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // An existing non-null value is kept, and only a null from the indexer becomes false,
            // so running this on JSON that already has the flag changes nothing.
            json["OptimizeForWarehouse"] = json["OptimizeForWarehouse"] ?? false;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SModel.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
