/*
 * Gives serialized SModel objects a ProfileOptions object at the V2016P0R72 to V2016P0R73 step,
 * with UseProcessedDataIfAvailable turned on. Downgrading is not supported.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R73
{
    public class FromV2016P0R72ModelProfileSettingsUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => LegacyModellerVersion.V2016P0R72;

        public Version ToVersion => LegacyModellerVersion.V2016P0R73;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var profileOptionsJsonObject = new JsonObject();
            // The $type entry names SModelProfileOptions in the same assembly-qualified form that
            // CanUpgrade matches.
            profileOptionsJsonObject["$type"] = "ObmeDor.SerializationModel.SModelProfileOptions, ObmeDor.SerializationModel";

            profileOptionsJsonObject["UseProcessedDataIfAvailable"] = true;

            // Assigning the key replaces any ProfileOptions value already on the object rather
            // than merging with it.
            json["ProfileOptions"] = profileOptionsJsonObject;
        }

        public bool CanUpgrade(string qualifiedClassName) =>
            qualifiedClassName == "ObmeDor.SerializationModel.SModel, ObmeDor.SerializationModel";

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
