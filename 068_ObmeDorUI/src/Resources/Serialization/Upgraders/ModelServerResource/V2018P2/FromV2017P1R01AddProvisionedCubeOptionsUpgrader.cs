/*
 * Upgrades a serialized SProvisionedAnalysisServicesCubeServer by adding a QueryOptions object and
 * a ServerDetails object, each tagged with its serialized type and filled with fixed defaults. Its
 * ToVersion is V2018P1. Both objects replace any existing values under those keys.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelServerResource.V2018P2
{
    public class FromV2017P1R01AddProvisionedCubeOptionsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => MicrosoftModelServerResourceVersion.V2017P1R01;
        public Version ToVersion => MicrosoftModelServerResourceVersion.V2018P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Defaults: queries run as the current user, Timeout is 60 with no unit given here,
            // DefaultCatalog is an empty string and ShowHiddenObjects is false.
            json["QueryOptions"] = new JsonObject
            {
                [ElementLabel.Base.Tag] = ClassNameProvider.NonUiSerializationModel.SProvisionedAnalysisServicesQueryOptions.JsonType,
                ["RunQueryAsCurrentUser"] = true,
                ["Timeout"] = 60,
                ["DefaultCatalog"] = string.Empty,
                ["ShowHiddenObjects"] = false
            };

            // StorageEngine "None" and ServerEdition "Standard" are fixed values, not taken from
            // anything in the existing JSON.
            json["ServerDetails"] = new JsonObject
            {
                [ElementLabel.Base.Tag] = ClassNameProvider.NonUiSerializationModel.SAnalysisServicesServerDetails.JsonType,
                ["StorageEngine"] = "None",
                ["ServerEdition"] = "Standard"
            };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SProvisionedAnalysisServicesCubeServer.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
