/*
 * Moves first-step mapping settings of a saved pipeline onto its loader override, as the V2015P0R3
 * to V2015P0R4 step, and applies only to SPipeline objects.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2014P0R80;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R3
{
    public class FromV2015P0R3MoveFirstStepMappingSettingsToLoaderUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public global::System.Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R3;
            }
        }

        public global::System.Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R4;
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // All of the work is delegated to the mover shared with the V2014P0R80 upgraders. It
            // receives the whole pipeline object, and a new mover is created on each call.
            new FirstStepMappingsToLoaderOverrideMover().MoveFirstStepMappingsToLoaderOverride(json);
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new global::System.NotImplementedException();
        }
    }
}
