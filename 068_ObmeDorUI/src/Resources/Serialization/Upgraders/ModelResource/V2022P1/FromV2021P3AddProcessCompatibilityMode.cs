/*
 * Adds CompatibilityMode to serialized model process options on the way to V2022P1. The value is
 * "2.0" when either of two deprecated column-store feature switches is on, and "1.0" otherwise. An
 * existing value is kept, and Downgrade removes the key.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2022P1
{
    using System;
    using GarmeFen.Core.FeatureSwitching;
    using GarmeFen.Core.Resources;
    using Pelvazo.FeatureSwitching;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    public class FromV2021P3AddProcessCompatibilityMode : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2021P3;
        public Version ToVersion => ModelResourceVersion.V2022P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The default is worked out before the key check. Because || short-circuits, the
            // warehouse switch is read only when the staging switch is off. Example: staging on
            // gives "2.0"; both off gives "1.0".
            var defaultCompatibilityMode = ColumnStoreStagingTablesEnabled || ColumnStoreWarehouseTablesEnabled ? "2.0" : "1.0";
            if (!json.ContainsKey("CompatibilityMode"))
                json["CompatibilityMode"] = defaultCompatibilityMode;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SModelProcessOptions, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if (json.ContainsKey("CompatibilityMode"))
                json.Remove("CompatibilityMode");
        }

        /// <summary>
        /// Each read builds a new FeatureSwitch and returns its Enabled value; nothing is cached
        /// between calls.
        /// </summary>
        private static bool ColumnStoreStagingTablesEnabled => new FeatureSwitch(
            "ColumnStoreStagingTables",
            FeatureSwitchGroup.K49,
            "Create staging tables with clustered columnstore storage mode. Deprecated in K57. Use CompatibilityMode instead.",
            FeatureSwitchStage.Deprecated).Enabled;

        private static bool ColumnStoreWarehouseTablesEnabled => new FeatureSwitch(
            "ColumnStoreWarehouseTables",
            FeatureSwitchGroup.K49,
            "Create warehouse tables with clustered columnstore storage mode. Deprecated in K57. Use CompatibilityMode instead.",
            FeatureSwitchStage.Deprecated).Enabled;
    }
}
