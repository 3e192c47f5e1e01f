/*
 * Upgrades a serialized source table schema from V2014P0R80P1 to V2015P0R1 by rewriting the
 * assembly-qualified type name under TypeProperties from the Core.Relational namespace to the
 * Common.Source one. Nothing changes when TypeProperties is absent or not an object, or when the
 * stored name differs in any way from the old one, since the match is exact.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2014P0R80
{
    public class FromV2014P0R80P1SourceSchemaAssemblyQualifiedNameUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2014P0R80P1;

        public Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2015P0R1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var typeProperties = json["TypeProperties"] as JsonObject;
            if (typeProperties == null)
            {
                return;
            }

            if (typeProperties["AssemblyQualifiedName"] as string != CoreClassName)
            {
                return;
            }

            typeProperties["AssemblyQualifiedName"] = SourceClassName;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ContaingSClassName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The rename is one-way; downgrading always throws.
            throw new NotSupportedException();
        }

        private static string ContaingSClassName => "ObmeDor.SerializationModel.SSourceTableSchema, ObmeDor.SerializationModel";

        private static string CoreClassName => "ObmeDor.Core.Relational.SourceTableSchema, ObmeDor.Common";

        private static string SourceClassName => "ObmeDor.Common.Source.SourceTableSchema, ObmeDor.Common";
    }
}
