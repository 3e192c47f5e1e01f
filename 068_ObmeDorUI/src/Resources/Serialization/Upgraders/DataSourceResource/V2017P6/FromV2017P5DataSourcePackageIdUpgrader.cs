/*
 * Rewrites the PackageId of a serialized SDataSource from V2017P5 to V2017P6, giving ids that
 * start with DataSource. a Pelvazo prefix.
 * FromV2017P5DataSourceResourcePropertiesPackageIdUpgrader applies the same rule to the XML
 * PackageId element, so the two methods must stay identical.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P6
{
    public class FromV2017P5DataSourcePackageIdUpgrader : IJObjectUpgrader
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var oldPackageId = json.ValueAs<string>("PackageId");
            json["PackageId"] = GetNewPackageId(oldPackageId);
        }

        private static string GetNewPackageId(string packageId)
        {
            // Checked first because this id also starts with "DataSource.". Without this check it
            // would become Pelvazo.DataSource.SageX3Oracle instead of
            // Pelvazo.DataSource.SageX3.Oracle.
            if (packageId == "DataSource.SageX3Oracle")
            {
                return "Pelvazo.DataSource.SageX3.Oracle";
            }

            // An id that already starts with "Pelvazo." does not match, so running the step again
            // does not stack prefixes.
            if (packageId.StartsWith("DataSource."))
            {
                return "Pelvazo." + packageId;
            }

            // Any other id, such as one passed through unchanged by the V2017P3 step, is returned
            // as it is.
            return packageId;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == SerializationModel.SDataSource.ClassName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public Version FromVersion { get { return DataSourceResourceVersion.V2017P5; } }
        public Version ToVersion { get { return DataSourceResourceVersion.V2017P6; } }
    }
}
