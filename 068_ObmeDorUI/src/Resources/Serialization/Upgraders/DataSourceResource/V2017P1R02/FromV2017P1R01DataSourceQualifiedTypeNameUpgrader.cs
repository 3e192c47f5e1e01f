/*
 * Rewrites one stored assembly-qualified type name when a data source resource moves from
 * V2017P1R01 to V2017P1R02, and leaves every other name as it was. CanUpgrade limits the step to
 * STypeProperties objects. Upgrade reads "AssemblyQualifiedName", passes it through
 * GetConvertedAssemblyQualifiedName and writes the result back under the same key.
 */
using System;

using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R02
{
    public class FromV2017P1R01DataSourceQualifiedTypeNameUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The property is written back even when the mapping returns the name unchanged.
            json["AssemblyQualifiedName"] = GetConvertedAssemblyQualifiedName(json.ValueAs<string>("AssemblyQualifiedName"));
        }

        private static string GetConvertedAssemblyQualifiedName(string oldTypeName)
        {
            // The comparison is exact and ordinal, so a name that differs in case or in spacing is
            // returned unchanged.
            if (oldTypeName == "ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3")
            {
                return @"ObmeDor.DataSource.SageX3.MsSqlServer.SageX3DataSource, " +
                       @"ObmeDor.DataSource.SageX3.MsSqlServer";
            }

            return oldTypeName;
        }

        public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.STypeProperties, ObmeDor.SerializationModel";

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion => DataSourceResourceVersion.V2017P1R01;

        public Version ToVersion => DataSourceResourceVersion.V2017P1R02;
    }
}
