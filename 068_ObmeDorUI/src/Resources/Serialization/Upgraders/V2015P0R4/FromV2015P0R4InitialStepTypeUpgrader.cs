/*
 * Sets the $type of a saved pipeline's first step according to the kind of loader it has, as the
 * V2015P0R4 to V2015P0R5 step for SPipeline objects. Upgrade reads the first entry of
 * Steps.$values and the Loader object. A query, table or date-settings loader makes the step a
 * pass-through step, and any other loader makes it a mapping step.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R4
{
    public class FromV2015P0R4InitialStepTypeUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public global::System.Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R4;
            }
        }

        public global::System.Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R5;
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            JsonObject jsonObject = GetInitialStep(json);
            var loader = GetLoader(json);
            // For example, a Loader whose $type is the SFromDataSourceTableLoader name gives
            // SInitialPassThroughStep. Any other name, including a null $type, gives
            // SInitialMappingStep.
            var type = IsLoaderWithOverrides(loader)
                ? "ObmeDor.SerializationModel.SInitialPassThroughStep, ObmeDor.SerializationModel"
                : "ObmeDor.SerializationModel.SInitialMappingStep, ObmeDor.SerializationModel";
            jsonObject["$type"] = type;
        }

        /// <summary>
        /// Names are compared exactly by constant patterns, so a name that differs in its assembly
        /// part or spacing counts as a loader without overrides.
        /// </summary>
        private static bool IsLoaderWithOverrides(JsonObject loader)
        {
            return loader.ValueAs<string>("$type") is
                "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel" or
                "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel" or
                "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel";
        }

        private static JsonObject GetLoader(JsonObject json)
        {
            return json.ValueAs<JsonObject>("Loader");
        }

        private static JsonObject GetInitialStep(JsonObject json)
        {
            // First() throws InvalidOperationException when the Steps array is empty, so a
            // pipeline with no steps cannot pass this upgrade.
            return json.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Values<JsonObject>().First();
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
