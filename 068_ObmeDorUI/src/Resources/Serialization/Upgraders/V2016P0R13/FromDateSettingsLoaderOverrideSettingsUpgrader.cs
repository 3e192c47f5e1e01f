/*
 * For date settings loaders, finds the column id for an override option by matching the column
 * name against each source schema column's Database name. When nothing matches it returns null,
 * and the base class then falls back to the column name.
 */
using System.Linq;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R13
{
    public class FromDateSettingsLoaderOverrideSettingsUpgrader : LoaderOverrideSettingsUpgrader
    {
        public override bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDateSettingsLoader, ObmeDor.SerializationModel";
        }

        protected override string GetColumnIdValue(string columnName, JsonObject loader)
        {
            var sourceSchema = loader.SafeValueAs<JsonObject>("SourceSchema");
            if (sourceSchema is null)
                return null;

            // If $values is missing, the list of columns is empty and the lookup yields null.
            // Columns itself is read with ValueAs, not SafeValueAs.
            var columns = sourceSchema.ValueAs<JsonObject>("Columns")
                .SafeValueAs<JsonArray>("$values")?.Values<JsonObject>() ?? [];

            var specificColumn = columns.FirstOrDefault(c => c.ValueAs<JsonObject>("Name").ValueAs<string>("Database") == columnName);

            return SafeUtils.Safe(specificColumn, c => c.ValueAs<JsonObject>("Id").ValueAs<string>("Value"));
        }
    }
}
