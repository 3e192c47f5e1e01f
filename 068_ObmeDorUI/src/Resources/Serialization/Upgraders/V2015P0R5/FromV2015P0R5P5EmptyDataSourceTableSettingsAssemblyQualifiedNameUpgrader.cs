/*
 * Renames the stored assembly-qualified name of empty data source table settings from the
 * ObmeDor.Core.Source namespace to ObmeDor.Source, keeping the ObmeDor.Source assembly. It is the
 * V2015P0R5 to V2015P0R6 step for SDataSourceTableSettings objects.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R5
{
    public class FromV2015P0R5P5EmptyDataSourceTableSettingsAssemblyQualifiedNameUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Serialized class this upgrader accepts. The two names below are the single old-to-new
        /// pair it rewrites.
        /// </summary>
        private static string ContaingSClassName { get => "ObmeDor.SerializationModel.SDataSourceTableSettings, ObmeDor.SerializationModel"; }
        private static string OldClassName { get => "ObmeDor.Core.Source.EmptyDataSourceTableSettings, ObmeDor.Source"; }
        private static string NewClassName { get => "ObmeDor.Source.EmptyDataSourceTableSettings, ObmeDor.Source"; }

        public global::System.Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R5;
            }
        }

        public global::System.Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R6;
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            JsonObject typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            // The comparison is exact, so any other table settings type, or an entry already
            // carrying the new name, is left as it is and repeating the step is harmless.
            if (typeProperties.ValueAs<string>("AssemblyQualifiedName") == OldClassName)
            {
                typeProperties["AssemblyQualifiedName"] = NewClassName;
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ContaingSClassName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new global::System.NotImplementedException();
        }
    }
}
