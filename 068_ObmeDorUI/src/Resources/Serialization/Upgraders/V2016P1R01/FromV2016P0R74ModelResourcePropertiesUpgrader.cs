/*
 * Adds model resource properties to ModelResource and PublishedModelResource XML at the V2016P0R74
 * to V2016P1R01 step. It appends a ModelResourceProperties element with WarehouseOnly set to false
 * under ExtendedProperties, and sets that element's TypeName attribute to the model resource
 * properties type. Other resource types pass through unchanged, and downgrading is not supported.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R01
{
    public class FromV2016P0R74ModelResourcePropertiesUpgrader : ResourceUpgrade
    {
        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "ModelResource" && ResourceXml.ResourceTypeName(resourceXml) != "PublishedModelResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            XElement extendedPropertiesElement = GetExtendedProperties(resourceXml);
            XElement modelResourceProperties = CreateModelResourceProperties();
            // The new element is appended, so existing children of ExtendedProperties stay in
            // place.
            extendedPropertiesElement.Add(modelResourceProperties);

            extendedPropertiesElement.SetAttributeValue("TypeName", "ObmeDor.UI.Resources.ModelResourceProperties, ObmeDor.UI");

            return new ResourceUpgradeResult(resourceXml);
        }

        private static XElement GetExtendedProperties(XElement resourceXml)
        {
            return ResourceXml.GetPropertiesElement(resourceXml).Element(XName.Get("ExtendedProperties", "urn:Schemas-GarmeFen-Resource"));
        }

        private static XElement CreateModelResourceProperties()
        {
            // ModelResourceProperties and its WarehouseOnly child go in the empty namespace, not
            // the resource namespace of ExtendedProperties. The bool content is written as the
            // text false.
            var xNamespace = XNamespace.Get(string.Empty);
            return new XElement(
                xNamespace + "ModelResourceProperties",
                new XElement("WarehouseOnly", false));
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public override Version FromVersion => LegacyModellerVersion.V2016P0R74;

        public override Version ToVersion => LegacyModellerVersion.V2016P1R01;
    }
}
