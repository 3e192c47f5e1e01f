using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Base class for <see cref="ModelResource"/> upgraders providing
    /// a helper method to retrieve model resource properties to be
    /// passed to the specialised Upgrade or Downgrade method.
    /// </summary>
    public abstract class ModelResourcePropertiesUpgrader : ResourceUpgrade
    {
        /// <summary>
        /// Update the given model resource JSON and properties to the current version.
        /// </summary>
        /// <param name="modelResourceId">The id of the model resource.</param>
        /// <param name="modelResourcePropertiesElement">The model resource properties
        /// XML (in terms of the older version's XML Schemas). The XML is modified in place
        /// during upgrade to the current version.</param>
        /// <param name="json">The model resource JSON properties (in terms of the older version's XML Schemas).
        /// The JSON is modified in place during upgrade to the current version.</param>
        protected abstract void Upgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json);

        /// <summary>
        /// Downgrades the given model resource JSON and properties by one version.
        /// </summary>
        /// <param name="modelResourceId">The id of the model resource.</param>
        /// <param name="modelResourcePropertiesElement">The model resource properties
        /// XML (in terms of the newer version's XML Schemas). The XML is modified in place
        /// during downgrade to the old version.</param>
        /// <param name="json">The model resource JSON  (in terms of the newer version's XML Schemas).
        /// The JSON is modified in place during downgrade to the old version.</param>
        protected abstract void Downgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json);

        /// <summary>
        /// Updates the model resource, as representated by the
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
            // The protected Upgrade overload is passed in as the delegate, so the JSON and XML
            // checks are shared with Downgrade.
            return DoUpgrade(resourceXml, Upgrade);
        }

        /// <summary>
        /// Downgrades the model resource. The output XML is still a newer version.
        /// </summary>
        /// <param name="resourceXml">The resource to downgrade, as a <see cref="XElement"/>. The
        /// element is modified in place.</param>
        /// <param name="exportVersion">The version of the resource to downgrade to. Typically
        /// this is the previous version of the resource, but may be an intermediate one for
        /// long upgrade chains.</param>
        /// <param name="logger">Passed to Downgrade methods to report warnings during downgrades.</param>
        /// <returns>The same element as passed in as an argument, but may have been
        /// restructured to enable internal redirection.</returns>
        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            // Unlike the pipeline base class, downgrading a model also needs the JSON and the
            // model id, so it goes through the same checks.
            return DoUpgrade(resourceXml, Downgrade);
        }

        /// <summary>
        /// The upgrade and downgrade paths share every check here, so a new precondition only has
        /// to be added in this method.
        /// </summary>
        private ResourceUpgradeResult DoUpgrade(XElement resourceXml, Action<Guid, XElement, JsonObject> action)
        {
            if (resourceXml.ResourceTypeName() != "ModelResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            XNamespace defaultNamespace = XNamespace.Get("");
            XNamespace resourceNamespace = XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

            // There is no null-conditional on Properties, so a model resource without it throws
            // instead of being passed through.
            XElement resourcePropertiesElement = resourceXml.Element(resourceNamespace + "Properties");
            var modelResourcePropertiesElement = resourcePropertiesElement
                .Element(resourceNamespace + "ExtendedProperties")?
                .Element(defaultNamespace + "ModelResourceProperties");

            if (modelResourcePropertiesElement is null)
            {
                // not one of our serialized resources so leave it alone
                return new ResourceUpgradeResult(resourceXml);
            }

            // A model without JsonString is returned unchanged and the action is never called,
            // even if its properties XML exists.
            XElement jsonElement = resourceXml.Element("JsonString");
            if (jsonElement is null)
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            // The Id attribute must be present and parse as a Guid, or this throws and the whole
            // upgrade fails.
            Guid modelResourceId = Guid.Parse(resourcePropertiesElement.Attribute("Id").Value);
            JsonObject json = _jsonObjectSerializer.Deserialize(jsonElement.Value);

            // The action changes the XML and JSON in place; the JSON is then serialized back into
            // JsonString here.
            action(modelResourceId, modelResourcePropertiesElement, json);
            jsonElement.Value = _jsonObjectSerializer.Serialize(json);

            return new ResourceUpgradeResult(resourceXml);
        }

        /// <summary>
        /// The serializer to use for JSON properties
        /// </summary>
        private readonly CompressedJsonObjectSerializer _jsonObjectSerializer = new CompressedJsonObjectSerializer();
    }
}
