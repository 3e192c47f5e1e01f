/*
 * Moves a serialized SModel from V2017P1R01 to V2017P1R02 by setting its DefaultCultureName to
 * "en-US".
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2017P1R02
{
    public class DefaultCultureNameUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2017P1R01;
        public Version ToVersion => ModelResourceVersion.V2017P1R02;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The assignment overwrites any existing value, so every upgraded model ends with this
            // culture whatever it held before.
            json["DefaultCultureName"] = "en-US";
        }

        /// <summary>
        /// Applies only when the qualified class name is exactly SModel's.
        /// </summary>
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
