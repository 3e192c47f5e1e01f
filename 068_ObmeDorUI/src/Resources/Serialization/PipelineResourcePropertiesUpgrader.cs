using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Base class for <see cref="PipelineResource"/> upgraders providing
    /// a helper method to retrieve pipeline resource properties to be
    /// passed to the specialised Upgrade or Downgrade method.
    /// </summary>
    public abstract class PipelineResourcePropertiesUpgrader : ResourceUpgrade
    {
        /// <summary>
        /// Update the given pipeline resource JSON and properties to the current version.
        /// </summary>
        /// <param name="modelResourceId">The id of the enclosing model resource.</param>
        /// <param name="modelResourcePropertiesElement">The pipeline resource properties
        /// XML (in terms of the older version's XML Schemas). The XML is modified in place
        /// during upgrade to the current version.</param>
        /// <param name="json">The pipeline resource JSON properties (in terms of the older version's XML Schemas).
        /// The JSON is modified in place during upgrade to the current version.</param>
        protected abstract void Upgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json);

        /// <summary>
        /// Downgrades the given pipeline resource properties by one version.
        /// </summary>
        /// <param name="pipelineResourcePropertiesElement">The pipeline resource properties
        /// XML (in terms of the newer version's XML Schemas). The XML is modified in place
        /// during downgrade to the old version.</param>
        protected abstract void Downgrade(XElement pipelineResourcePropertiesElement);

        /// <summary>
        /// Updates the pipeline resource, as representated by the
        /// <paramref name="resourceXml"/>, to the current version. The
        /// <see cref="ResourceUpgrade"/> base class provides a generic implementation
        /// of this method intended to be used to update deserialized resources.
        /// This implementation provides a specialized implementation for
        /// updating serialized resources.
        /// </summary>
        /// <param name="resourceXml">The resource, represented as an XML element,
        /// to update. The XML element is updated in place to the current
        /// version and no newly updated XML is created or returned.</param>
        /// <param name="logger">Passed to Upgrade methods to report warnings during upgrades.</param>
        /// <param name="resourceXmlProvider">Provides access to the internal resource XML for retrieving additional information during the upgrade process.</param>
        /// <returns>Returns the same <paramref name="resourceXml"/> as the argument.
        /// The XML element has been updated in place to the current version and
        /// no new XML has been created.</returns>
        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // Every resource in an upgrade run passes through here, so anything that is not a
            // pipeline resource must come back untouched.
            if (resourceXml.ResourceTypeName() != "PipelineResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            // The properties payload sits in no namespace while its wrapper elements use the
            // resource namespace; the two must not be swapped.
            XNamespace defaultNamespace = XNamespace.Get("");
            XNamespace resourceNamespace = XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

            // Unlike Downgrade, this lookup has no null-conditional, so a pipeline resource
            // without a Properties element throws here.
            XElement resourcePropertiesElement = resourceXml.Element(resourceNamespace + "Properties");
            var pipelineResourcePropertiesElement = resourcePropertiesElement
                .Element(resourceNamespace + "ExtendedProperties")?
                .Element(defaultNamespace + "PipelineResourceProperties");

            // A pipeline resource whose extended properties hold some other payload is passed
            // through as it is.
            if (pipelineResourcePropertiesElement is null)
            {
                // not one of our serialized resources so leave it alone
                return new ResourceUpgradeResult(resourceXml);
            }

            // JsonString is looked up with no namespace; a namespaced JsonString element would not
            // be found and the resource would be skipped.
            XElement jsonElement = resourceXml.Element("JsonString");
            if (jsonElement is null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            // The Id attribute must be present and a valid Guid, or Parse and Value throw and the
            // upgrade fails for this resource.
            Guid modelResourceId = Guid.Parse(resourcePropertiesElement.Attribute("Id").Value);
            JsonObject json = _jsonObjectSerializer.Deserialize(jsonElement.Value);

            // The derived class edits the XML and JSON in place; the edited JSON is then
            // written back to JsonString in this method.
            Upgrade(modelResourceId, pipelineResourcePropertiesElement, json);
            jsonElement.Value = _jsonObjectSerializer.Serialize(json);

            return new ResourceUpgradeResult(resourceXml);
        }

        /// <summary>
        /// Downgrades the pipeline resource. The output XML is still a newer version.
        /// </summary>
        /// <param name="resourceXml">The resource to downgrade, as a <see cref="XElement"/>. The
        /// element is modified in place.</param>
        /// <param name="exportVersion">The version of the resource to downgrade to. Typically
        /// this is the previous version of the resource, but may be an intermediate one for
        /// long upgrade chains.</param>
        /// <param name="logger">Passed to Downgrade methods to report warnings during downgrades.</param>
        /// <returns>The same element as passed in as an argument, but may have been
        /// restructured to enable internal redirection.</returns>
        public override sealed ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            // Downgrade is sealed, so derived classes only supply the inner step and cannot change
            // this filtering.
            if (resourceXml.ResourceTypeName() != "PipelineResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            XNamespace defaultNamespace = XNamespace.Get("");
            XNamespace resourceNamespace = XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

            // Each step is null-conditional, so a missing Properties or ExtendedProperties element
            // passes the resource through instead of throwing.
            XElement pipelineResourcePropertiesElement = resourceXml
                .Element(resourceNamespace + "Properties")
                ?.Element(resourceNamespace + "ExtendedProperties")
                ?.Element(defaultNamespace + "PipelineResourceProperties");

            if (pipelineResourcePropertiesElement is null)
            {
                // not one of our serialized resources so leave alone
                return new ResourceUpgradeResult(resourceXml);
            }

            // Only the properties XML is downgraded; the JSON and model id are not read on this
            // path.
            Downgrade(pipelineResourcePropertiesElement);

            return new ResourceUpgradeResult(resourceXml);
        }

        /// <summary>
        /// The serializer to use for JSON properties
        /// </summary>
        private readonly CompressedJsonObjectSerializer _jsonObjectSerializer = new CompressedJsonObjectSerializer();
    }
}
