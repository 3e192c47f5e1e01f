/*
 * Applies the V2017P5 to V2017P6 package id rename to the PackageId element of a data source
 * resource's XML extended properties. The V2017P3 to V2017P4 upgrader adds that element.
 * GetNewPackageId repeats the rule in FromV2017P5DataSourcePackageIdUpgrader, so the XML value
 * ends up matching the JSON one.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P6
{
    public class FromV2017P5DataSourceResourcePropertiesPackageIdUpgrader : IResourcePropertiesUpgrader
    {
        public Version FromVersion { get { return DataSourceResourceVersion.V2017P5; } }
        public Version ToVersion { get { return DataSourceResourceVersion.V2017P6; } }

        public void Upgrade(XElement extendedProperties, JsonObject json)
        {
            // Relies on the PackageId element that the V2017P3 to V2017P4 upgrader inserted.
            var packageIdElement = extendedProperties.GetElement("PackageId");
            // Only the element's text is replaced, so the element keeps its place among the other
            // children.
            packageIdElement.Value = GetNewPackageId(packageIdElement.Value);
        }

        public void Downgrade(XElement extendedProperties, JsonObject json)
        {
            throw new NotSupportedException();
        }

        private static string GetNewPackageId(string packageId)
        {
            // Tested before the prefix rule so that this id is both renamed to SageX3.Oracle and
            // prefixed, as in the JSON upgrader.
            if (packageId == "DataSource.SageX3Oracle")
            {
                return "Pelvazo.DataSource.SageX3.Oracle";
            }

            // For example "DataSource.Csv" becomes "Pelvazo.DataSource.Csv"; an id that is already
            // prefixed is left unchanged.
            if (packageId.StartsWith("DataSource."))
            {
                return "Pelvazo." + packageId;
            }

            return packageId;
        }

        /// <summary>
        /// Names the resource properties type whose extended properties this upgrader applies to.
        /// </summary>
        public string ResourceTypePropertiesName { get { return "DataSourceResourceProperties"; } }
    }
}
