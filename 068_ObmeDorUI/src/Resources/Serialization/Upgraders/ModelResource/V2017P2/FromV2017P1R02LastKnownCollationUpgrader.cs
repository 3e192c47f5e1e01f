/*
 * Upgrades a serialized SModel from V2017P1R02 to V2017P2 by attaching a fixed LastKnownCollation
 * object. CreateCollation builds the nested JSON, and Upgrade stores it under LastKnownCollation,
 * replacing any value already there.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2017P2
{
    public class FromV2017P1R02LastKnownCollationUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2017P1R02;
        public Version ToVersion => ModelResourceVersion.V2017P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var collation = CreateCollation();
            json["LastKnownCollation"] = collation;
        }

        /// <summary>
        /// Builds an SCollation-tagged object whose SortMethod is an SDictionarySort with
        /// CaseSensitive false and AccentSensitive true. Each nested object carries its type under
        /// ElementLabel.Base.Tag, and a new tree is built on every call, so no two models share one
        /// JsonObject.
        /// </summary>
        private static JsonObject CreateCollation()
        {
            return new JsonObject
            {
                [ElementLabel.Base.Tag] = ClassNameProvider.NonUiSerializationModel.SCollation.JsonType,
                ["SortMethod"] = new JsonObject
                {
                    [ElementLabel.Base.Tag] = ClassNameProvider.NonUiSerializationModel.SDictionarySort.JsonType,
                    ["CaseSensitive"] = false,
                    ["AccentSensitive"] = true
                }
            };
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
