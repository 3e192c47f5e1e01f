/*
 * Brings the XML extended properties of a data source resource in line with the V2017P3 JSON when
 * moving from V2017P3 to V2017P4. It copies the JSON PackageId into a new PackageId element and
 * drops the DataSourceType element.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P4
{
    public class FromV2017P3DataSourceResourcePropertiesPackageIdUpgrader : IResourcePropertiesUpgrader
    {
        public Version FromVersion { get { return DataSourceResourceVersion.V2017P3; } }
        public Version ToVersion { get { return DataSourceResourceVersion.V2017P4; } }

        public void Upgrade(XElement extendedProperties, JsonObject json)
        {
            var packageIdElement = new XElement("PackageId");
            packageIdElement.Value = json.ValueAs<string>("PackageId");
            // AddFirst places the new element before any existing children.
            extendedProperties.AddFirst(packageIdElement);

            // The null-conditional call makes this a no-op when GetElement returns null.
            extendedProperties.GetElement("DataSourceType")?.Remove();
        }

        public void Downgrade(XElement extendedProperties, JsonObject json)
        {
            throw new NotSupportedException();
        }

        public string ResourceTypePropertiesName { get { return "DataSourceResourceProperties"; } }
    }
}
