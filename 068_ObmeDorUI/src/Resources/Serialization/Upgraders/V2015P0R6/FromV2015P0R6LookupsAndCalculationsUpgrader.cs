/*
 * Replaces the separate DisplayName, DatabaseName and ShouldUseDisplayForDatabase fields of step
 * operations in a saved pipeline with a single nested SDatabaseObjectName stored under Name. It is
 * the V2015P0R6 to V2015P0R7 step for SPipeline objects. Upgrade visits every step, and
 * UpgradeStep hands the first two operation groups of each step to UpgradeStepOperationGroups.
 * That method makes each operation's flag explicit, builds Name from the old fields, then removes
 * them.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R6
{
    public class FromV2015P0R6LookupsAndCalculationsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private const string OldDisplayNamePropertyName = @"DisplayName";
        private const string OldDatabaseNamePropertyName = @"DatabaseName";
        private const string ShouldUseDisplayForDatabasePropertyName = @"ShouldUseDisplayForDatabase";

        public global::System.Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R6;
            }
        }

        public global::System.Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R7;
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            foreach (var step in json.ValueAs<JsonObject>("Steps").ValueAs<JsonArray>("$values").Values<JsonObject>())
            {
                UpgradeStep(step);
            }
        }

        private static void UpgradeStep(JsonObject step)
        {
            var stepOperationGroups = step.ValueAs<JsonObject>("StepOperationGroups").ValueAs<JsonArray>("$values");
            // Only the groups at index 0 and 1 are upgraded, and any further groups are left as
            // they are. ElementAt throws ArgumentOutOfRangeException when a step has fewer than
            // two groups.
            UpgradeStepOperationGroups(stepOperationGroups.Values<JsonObject>().ElementAt(0).ValueAs<JsonObject>("StepOperations").ValueAs<JsonArray>("$values"));
            UpgradeStepOperationGroups(stepOperationGroups.Values<JsonObject>().ElementAt(1).ValueAs<JsonObject>("StepOperations").ValueAs<JsonArray>("$values"));
        }

        private static void UpgradeStepOperationGroups(JsonArray stepOperations)
        {
            foreach (var stepOperation in stepOperations.Values<JsonObject>())
            {
                // The flag must be filled in first, because GenerateObjectName reads it with
                // ValueAs<bool> and copies it. The old fields are removed only after Name has been
                // built from them.
                MakeShouldUseDisplayForDatabaseExplicit(stepOperation);
                stepOperation["Name"] = GenerateObjectName(stepOperation);
                stepOperation.Remove(OldDisplayNamePropertyName);
                stepOperation.Remove(OldDatabaseNamePropertyName);
                stepOperation.Remove(ShouldUseDisplayForDatabasePropertyName);
            }
        }

        private static void MakeShouldUseDisplayForDatabaseExplicit(JsonObject stepOperation)
        {
            // A flag that reads as null becomes true, while an explicit false or true is kept.
            if (stepOperation.SafeValueAs<bool?>(ShouldUseDisplayForDatabasePropertyName) == null)
            {
                stepOperation[ShouldUseDisplayForDatabasePropertyName] = true;
            }
        }

        private static JsonObject GenerateObjectName(JsonObject stepOperation)
        {
            JsonObject jsonObject = new JsonObject();
            jsonObject["$type"] = "ObmeDor.SerializationModel.SDatabaseObjectName, ObmeDor.SerializationModel";

            // Null old values are not copied, so an operation without DisplayName or DatabaseName
            // yields a name object without Display or Database.
            var displayName = stepOperation[OldDisplayNamePropertyName];
            if (displayName != null)
            {
                jsonObject["Display"] = displayName;
            }

            var databaseName = stepOperation[OldDatabaseNamePropertyName];
            if (databaseName != null)
            {
                jsonObject["Database"] = databaseName;
            }

            // With the flag false and no DatabaseName, the display name is reused as the database
            // name. For example, DisplayName "Total" with the flag false gives Display "Total" and
            // Database "Total", while with the flag true Database stays absent.
            if (!stepOperation.ValueAs<bool>(ShouldUseDisplayForDatabasePropertyName) && jsonObject["Database"] == null)
            {
                jsonObject["Database"] = jsonObject["Display"];
            }

            jsonObject[ShouldUseDisplayForDatabasePropertyName] = stepOperation[ShouldUseDisplayForDatabasePropertyName];

            return jsonObject;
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
