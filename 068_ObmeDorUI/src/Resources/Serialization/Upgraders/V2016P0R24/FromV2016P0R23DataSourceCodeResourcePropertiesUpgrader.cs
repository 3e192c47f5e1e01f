/*
 * Adds a DataSourceCode element to the extended properties of DataSourceResource XML when moving
 * from V2016P0R23 to V2016P0R24. Upgrade checks the resource type and finds the
 * DataSourceResourceProperties element. It then parses the resource's JsonString payload, and
 * GetDataSourceCode reads the code from its MultipleDataSourceSettings object. The XML is changed
 * in place, and every path returns the same element, either extended or untouched.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R24
{
    public class FromV2016P0R23DataSourceCodeResourcePropertiesUpgrader : ResourceUpgrade
    {
        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger,
            IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "DataSourceResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            var pelvazoNamespace = XNamespace.Get("");
            var resourceNamespace = XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

            var dataSourceProperties =
                resourceXml
                .Element(resourceNamespace + "Properties")
                .Element(resourceNamespace + "ExtendedProperties")?
                .Element(pelvazoNamespace + "DataSourceResourceProperties")
                ;

            // A resource without extended data source properties has nowhere to hold the code, so
            // it is returned unchanged.
            if (dataSourceProperties == null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            // JsonString is looked up as a direct child of the resource root with no namespace,
            // unlike the Properties path above.
            var dataSourceJsonElement = resourceXml.Element("JsonString");
            if (dataSourceJsonElement == null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            var dataSourceCode = GetDataSourceCode(dataSourceJsonElement.Value.ParseJsonObject());

            var dataSourceCodeElement = new XElement("DataSourceCode", dataSourceCode);
            dataSourceProperties.Add(dataSourceCodeElement);

            return new ResourceUpgradeResult(resourceXml);
        }

        private static string GetDataSourceCode(JsonObject dataSourceJson)
        {
            // Returns an empty string when the settings object or its Code is absent, so the added
            // element is never missing its content.
            return dataSourceJson.ValueAs<JsonObject>("MultipleDataSourceSettings").Safe(t => t.ValueAs<string>("Code")) ?? string.Empty;
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion,
            IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public override Version FromVersion => LegacyModellerVersion.V2016P0R23;
        public override Version ToVersion => LegacyModellerVersion.V2016P0R24;
    }
}
