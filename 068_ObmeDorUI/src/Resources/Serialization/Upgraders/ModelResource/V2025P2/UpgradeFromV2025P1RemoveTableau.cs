/*
 * Sits between V2025P1 and V2025P2 for serialized models; its Upgrade leaves the JSON as it is.
 * Downgrade writes back two objects, each tagged with its serialization model $type. One is an
 * options object with empty ProjectName and SiteName. The other holds reader credentials with an
 * empty Username and a fixed Password value. Both replace anything already stored under those
 * keys.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2025P2
{
    using System;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    public class UpgradeFromV2025P1RemoveTableau : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2025P1;
        public Version ToVersion => ModelResourceVersion.V2025P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SModel, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Indexer assignment replaces whatever these keys held, so a downgrade always writes
            // these defaults, whatever the input contained.
            json["TableauOptions"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.STableauOptions, ObmeDor.SerializationModel",
                ["ProjectName"] = string.Empty,
                ["SiteName"] = string.Empty
            };

            // The Password is a fixed string written as it is, never derived from the input JSON.
            json["TableauReaderCredentials"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.STableauReaderCredentials, ObmeDor.SerializationModel",
                ["Username"] = string.Empty,
                ["Password"] = "H+qtFfsS7V1TJeKKCGXiAkuQ5KtYooFC" //Blank encrypted password - Encryption is based on machine key, which is not available any more at this spot in the code
            };
        }
    }
}
