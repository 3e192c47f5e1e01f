/*
 * During the V2015P0R12 to V2015P0R13 upgrade, renames DataType to SourceDataType on pipeline step
 * operations. CanUpgrade limits it to serialized pipelines. Upgrade walks every step, UpgradeStep
 * picks the step's second operation group, and UpgradeLookups renames the property on every
 * operation in that group.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R12
{
    public class FromV2015P0R12LookupDataTypeUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private const string OldDataTypePropertyName = "DataType";
        private const string NewDataTypePropertyName = "SourceDataType";

        public Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2015P0R12;

        public Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2015P0R13;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var steps = json.ValueAs<JsonObject>("Steps");
            foreach (var step in steps.ValueAs<JsonArray>("$values").Values<JsonObject>())
            {
                UpgradeStep(step);
            }
        }

        private static void UpgradeStep(JsonObject step)
        {
            // ElementAt(1) is zero-based, so this is the second group; a step with fewer than two
            // groups throws.
            var modelStep = step.ValueAs<JsonObject>("StepOperationGroups")
                                .ValueAs<JsonArray>("$values")
                                .Values<JsonObject>()
                                .ElementAt(1);
            var modelStepOperations = modelStep.ValueAs<JsonObject>("StepOperations")
                                            .ValueAs<JsonArray>("$values");
            UpgradeLookups(modelStepOperations);
        }

        private static void UpgradeLookups(JsonArray stepOperations)
        {
            foreach (var stepOperation in stepOperations.Values<JsonObject>())
            {
                // The value is stored under the new name before the old name is removed, so it
                // carries over intact.
                var oldDataTypeValue = stepOperation[OldDataTypePropertyName];
                stepOperation[NewDataTypePropertyName] = oldDataTypeValue;
                stepOperation.Remove(OldDataTypePropertyName);
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
