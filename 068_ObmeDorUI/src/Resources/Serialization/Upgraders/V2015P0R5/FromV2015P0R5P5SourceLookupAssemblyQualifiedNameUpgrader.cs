/*
 * Renames the stored assembly-qualified name of source lookups from
 * ObmeDor.Core.Relational.SourceLookup to ObmeDor.Common.Source.SourceLookup within the
 * ObmeDor.Common assembly. It is the V2015P0R5 to V2015P0R6 step and applies only to SSourceLookup
 * objects.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R5
{
    public class FromV2015P0R5P5SourceLookupAssemblyQualifiedNameUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Serialized class this upgrader accepts. The names below form the one old-to-new pair it
        /// replaces.
        /// </summary>
        private static string ContaingSClassName { get => "ObmeDor.SerializationModel.SSourceLookup, ObmeDor.SerializationModel"; }
        private static string OldClassName { get => "ObmeDor.Core.Relational.SourceLookup, ObmeDor.Common"; }
        private static string NewClassName { get => "ObmeDor.Common.Source.SourceLookup, ObmeDor.Common"; }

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
            // Only an exact match on the old name is replaced; other lookup types and already
            // renamed entries pass through, so repeating the step changes nothing.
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
