/*
 * Upgrades a serialized SProcessConfiguration from V2018P2 to V2018P3. It renames
 * Options.UseSourceData to MigrateSourceData and adds two options with fixed defaults.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2018P3
{
    public class FromV2018P2ProcessConfigurationExpandedMigrationOptionsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2018P2;
        public Version ToVersion => ModelResourceVersion.V2018P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The old flag is read before anything is removed, since it would be lost after the
            // Remove call. For example, UseSourceData true becomes MigrateSourceData true, and
            // MaterializeResult true and ExcludeDependencies false are added whatever the old
            // value was.
            var isSourceMigration = json.ValueAs<JsonObject>("Options").ValueAs<bool>("UseSourceData");
            json.ValueAs<JsonObject>("Options")["MigrateSourceData"] = isSourceMigration;
            json.ValueAs<JsonObject>("Options")["MaterializeResult"] = true;
            json.ValueAs<JsonObject>("Options")["ExcludeDependencies"] = false;
            // Removing the old key last leaves Options holding only the new name.
            json.ValueAs<JsonObject>("Options").Remove("UseSourceData");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SProcessConfiguration.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
