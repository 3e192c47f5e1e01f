using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R01
{
	/// <summary>
    /// Converts NamedColumnUpdateSettingSummary  
    /// </summary>
    class FromV2016P1R02LoaderSummariesUpgrader : IJObjectUpgradeTransform
    {
	    /// <summary>
	    /// Sets ColumnName from Summary.DatabaseName when present, else from Key, then drops
	    /// Summary so only the column name is kept.
	    /// </summary>
	    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var keyProperty = json.ValueAs<string>("Key");
            var originalDatabaseName = json.SafeValueAs<JsonObject>("Summary")?.ValueAs<string>("DatabaseName");

            json["ColumnName"] = originalDatabaseName ?? keyProperty;

            // Remove summary
            json.Remove("Summary");
        }

        /// <summary>
        /// Matches on the exact assembly-qualified name; any other spelling of the type is left
        /// untouched.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SummaryModel.NamedColumnUpdateSettingSummary, ObmeDor.SummaryModel";
        }

        /// <summary>
        /// Downgrading is not supported and always throws, as in the other warehouse upgrade transforms.
        /// </summary>
        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new System.NotImplementedException();
        }
    }
}
