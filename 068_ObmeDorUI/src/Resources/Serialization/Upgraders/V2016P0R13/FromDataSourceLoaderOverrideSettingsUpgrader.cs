/*
 * Applies the shared override-option upgrade to data source table and query loaders, using each
 * option's column name itself as its column id.
 */
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R13
{
    public class FromDataSourceLoaderOverrideSettingsUpgrader : LoaderOverrideSettingsUpgrader
    {
        public override bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }

        protected override string GetColumnIdValue(string columnName, JsonObject loader) => columnName;
    }
}
