/*
 * Base step for pipeline resources that still carry legacy pipeline properties in their XML. It
 * finds those properties and the resource's JSON payload, lets a subclass rewrite the JSON using
 * the pipeline id and the legacy element, then stores the result back. Resources of any other
 * type, or lacking either part, are returned unchanged.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders
{
    public abstract class LegacyPipelineResourcePropertiesUpgrader : ResourceUpgrade
    {
        public override ResourceUpgradeResult Upgrade(
            XElement resourceXml,
            IUpgradeMessageLogger logger,
            IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "PipelineResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            // The legacy properties element has no namespace, unlike its Properties and
            // ExtendedProperties parents, so it must be looked up with the empty namespace.
            XNamespace legacyPropertiesNamespace = XNamespace.Get("");
            XNamespace resourcePropertiesNamespace = XNamespace.Get("urn:Schemas-GarmeFen-Resource");

            XElement propertiesElement = resourceXml.Element(resourcePropertiesNamespace + "Properties");
            // The null-conditional step means a missing ExtendedProperties element also ends in
            // null and leads to the unchanged return below.
            XElement? legacyPipelineProperties = propertiesElement
                .Element(resourcePropertiesNamespace + "ExtendedProperties")
                ?.Element(legacyPropertiesNamespace + "PipelineResourceProperties");

            if (legacyPipelineProperties == null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            XElement? jsonStringElement = resourceXml.Element("JsonString");
            if (jsonStringElement == null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            // The Properties element's Id attribute must hold GUID text, since Guid.Parse throws
            // otherwise.
            var pipelineId = Guid.Parse(propertiesElement.Attribute("Id").Value);

            // Subclasses change the JSON object passed to them; it is written back into the XML
            // afterwards.
            var json = jsonStringElement.Value.ParseJsonObject();
            Upgrade(pipelineId, legacyPipelineProperties, json);
            jsonStringElement.Value = json.ToString();

            return new ResourceUpgradeResult(resourceXml);
        }

        protected abstract void Upgrade(
            Guid pipelineResourceId,
            XElement pipelineResourcePropertiesElement,
            JsonObject json);
    }
}
