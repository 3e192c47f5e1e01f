/*
 * Moves a serialized SAzureAnalysisServicesState between V2018P1 and V2024P1 by adding or removing
 * LoginType.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelServerResource.V2024P1
{
    public class FromV2018P1AddDefaultAzureLoginType : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => MicrosoftModelServerResourceVersion.V2018P1;
        public Version ToVersion => MicrosoftModelServerResourceVersion.V2024P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Always "Password", overwriting any value, so every upgraded state starts with that
            // login type.
            json["LoginType"] = "Password";
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SAzureAnalysisServicesState.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Removes the key outright, so an object upgraded and then downgraded matches its
            // original when it had no LoginType before.
            json.Remove("LoginType");
        }
    }
}
