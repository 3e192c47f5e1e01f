/*
 * For process configurations moving to V2021P2, sets Options.AllDataSourcesSelected to true when
 * the saved data source selection is missing or empty. A non-empty selection leaves Options
 * unchanged. Downgrade deletes both the flag and the selection list from Options.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2021P2
{
    using System;
    using GarmeFen.Core.Resources;
    using Pelvazo.Collections;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    public class UpgradeFromV2021P1DefaultEmptyDataSourceSelectionToAll : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2021P1;
        public Version ToVersion => ModelResourceVersion.V2021P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Only SelectedDataSourceIds may be absent; Options is read directly. For example,
            // $values [] or a missing key gives AllDataSourcesSelected = true, while one id leaves
            // Options unchanged.
            var selectedDataSourceIds = json.ValueAs<JsonObject>("Options").SafeValueAs<JsonObject>("SelectedDataSourceIds")?.ValueAs<JsonArray>("$values");
            if (selectedDataSourceIds == null || selectedDataSourceIds.None())
                json.ValueAs<JsonObject>("Options")["AllDataSourcesSelected"] = true;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SProcessConfiguration, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Downgrade drops the selection list as well as the flag, and removes each key only
            // when the indexer yields a value for it.
            if (json.ValueAs<JsonObject>("Options")["AllDataSourcesSelected"] != null)
                json.ValueAs<JsonObject>("Options").Remove("AllDataSourcesSelected");
            if (json.ValueAs<JsonObject>("Options")["SelectedDataSourceIds"] != null)
                json.ValueAs<JsonObject>("Options").Remove("SelectedDataSourceIds");
        }
    }
}
