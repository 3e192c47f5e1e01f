/*
 * For process configurations moving to V2022P2, sets Options.AllCompaniesSelected to true when the
 * saved company selection is missing or empty. A non-empty selection leaves Options unchanged.
 * Downgrade deletes both the flag and the SelectedCompanies list.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2022P2
{
    using System;
    using GarmeFen.Core.Resources;
    using Pelvazo.Collections;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    public class UpgradeFromV2022P1DefaultSelectedCompaniesSelectionToAll : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2022P1;
        public Version ToVersion => ModelResourceVersion.V2022P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Options is read directly, and only SelectedCompanies may be missing. Example: an
            // empty $values array gives AllCompaniesSelected = true, while two companies leave
            // Options unchanged.
            var selectedCompanies = json.ValueAs<JsonObject>("Options").SafeValueAs<JsonObject>("SelectedCompanies")?.ValueAs<JsonArray>("$values");
            if (selectedCompanies == null || selectedCompanies.None())
                json.ValueAs<JsonObject>("Options")["AllCompaniesSelected"] = true;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SProcessConfiguration, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Downgrade drops the selection list along with the flag, and removes each key only
            // when the indexer yields a value for it.
            if (json.ValueAs<JsonObject>("Options")["AllCompaniesSelected"] != null)
                json.ValueAs<JsonObject>("Options").Remove("AllCompaniesSelected");
            if (json.ValueAs<JsonObject>("Options")["SelectedCompanies"] != null)
                json.ValueAs<JsonObject>("Options").Remove("SelectedCompanies");
        }
    }
}
