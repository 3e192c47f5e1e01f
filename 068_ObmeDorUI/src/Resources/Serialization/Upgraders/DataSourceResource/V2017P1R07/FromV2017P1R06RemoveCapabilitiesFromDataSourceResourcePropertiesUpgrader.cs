/*
 * Removes two capability flags, IsQueryable and HasTableDescriptions, from the XML properties of
 * data source resources between V2017P1R06 and V2017P1R07. The path runs from Properties to
 * ExtendedProperties in the resource namespace, then to DataSourceResourceProperties in no
 * namespace. Resources without that inner element come back unchanged. Downgrade is not supported.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R07
{
    using System;
    using global::System.Xml.Linq;
    using GarmeFen.Core.Persistence;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Text.Xml;

    public class FromV2017P1R06RemoveCapabilitiesFromDataSourceResourcePropertiesUpgrader : ResourceUpgrade
    {
        public override Version FromVersion => DataSourceResourceVersion.V2017P1R06;
        public override Version ToVersion => DataSourceResourceVersion.V2017P1R07;

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            var noNamespace = XNamespace.Get("");
            var ns = XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

            // Only ExtendedProperties has a null guard; Properties is read directly. The inner
            // element has no namespace, unlike its two parents, so it must be looked up with the
            // empty namespace.
            var extendedProperties = resourceXml.Element(ns + "Properties").Element(ns + "ExtendedProperties")?.Element(noNamespace + "DataSourceResourceProperties");
            if (extendedProperties == null) return new ResourceUpgradeResult(resourceXml);
            // ?.Remove turns each removal into a no-op when the flag is missing, so XML that
            // already lacks one or both flags is handled.
            extendedProperties.GetElement("IsQueryable")?.Remove();
            extendedProperties.GetElement("HasTableDescriptions")?.Remove();
            
            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
