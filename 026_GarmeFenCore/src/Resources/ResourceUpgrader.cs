using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Performs the version conversions required for run-time migration of resource XML.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceUpgrader) })]
    public class ResourceUpgrader : IResourceUpgrader
    {
        private readonly IResourceTypeInfoManager _resourceTypeInfoManager;

        /// <summary>
        /// Constructs a <see cref="ResourceUpgrader"/> instance applying upgrades from the specified <see cref="IResourceTypeInfoManager"/>.
        /// </summary>
        /// <param name="resourceTypeInfoManager">The <see cref="IResourceTypeInfoManager"/> that contains upgrade mappings for resources.</param>
        public ResourceUpgrader(IResourceTypeInfoManager resourceTypeInfoManager)
        {
            _resourceTypeInfoManager = resourceTypeInfoManager ?? throw new ArgumentNullException("resourceTypeInfoManager");
        }

        /// <summary>
        /// Upgrades the resource represented by the provided XML to the specified version.
        /// </summary>
        /// <param name="resourceXml">The XML that contains the definition of the resource.</param>
        /// <param name="toVersion">The version the resource should be upgraded to.</param>
        /// <param name="resourceXmlProvider">Provides access to load resources if they are required to perform an upgrade.</param>
        /// <param name="strategy">The strategy to use when applying the upgrade</param>
        /// <returns>An <see cref="ResourceUpgradeResult"/> that indicates the new resource Xml and resource identifier.</returns>
        public ResourceUpgradeResult UpgradeResource(XElement resourceXml, Version toVersion, IResourceXmlProvider resourceXmlProvider, IResourceVersionConverterStrategy strategy)
        {
            // Runs the whole upgrade, nested resources included, as the system user; the context
            // is disposed even when an upgrade throws.
            using (new SystemUserContext())
            {
                return UpgradeResourceAndEmbeddedResources(resourceXml, toVersion, false, resourceXmlProvider, strategy);
            }
        }

        // Nested resources are upgraded before the outer resource, so the outer conversion always
        // sees children already at their current schema version.
        private ResourceUpgradeResult UpgradeResourceAndEmbeddedResources(XElement resourceXml, Version toVersion, bool isEmbedded, IResourceXmlProvider resourceXmlProvider, IResourceVersionConverterStrategy resourceVersionConverterStrategy)
        {
            ResourceTypeInfo resourceTypeInfo = _resourceTypeInfoManager.GetTypeInfo(ResourceXml.ResourceTypeName(resourceXml));
            List<XElement> topLevelEmbeddedResources = GetTopLevelEmbeddedResources(resourceXml).ToList();
            // Runs before any child is touched, so a refused upgrade throws before the XML is
            // altered.
            resourceVersionConverterStrategy.EnsureEmbeddedResourcesCanConvert(resourceXml, toVersion, isEmbedded, resourceTypeInfo, topLevelEmbeddedResources);
            // The version range check also runs before the children are replaced, so an
            // out-of-range resource throws with its nested resources left as they were.
            resourceVersionConverterStrategy.EnsureResourceCanConvert(resourceXml, toVersion, resourceTypeInfo);

            //Conversion of embedded resources must be done in one step with no external dependencies
            topLevelEmbeddedResources.ReplaceWith(r => UpgradeResourceAndEmbeddedResources(r, _resourceTypeInfoManager.GetTypeInfo(ResourceXml.ResourceTypeName(r)).CurrentSchemaVersion, true, resourceXmlProvider, resourceVersionConverterStrategy).UpgradedXml);

            return resourceVersionConverterStrategy.ConvertResource(resourceXml, toVersion, resourceXmlProvider, resourceTypeInfo);
        }

        // Returns only the outermost nested resources; each recursive call handles the next level
        // down, so no element is upgraded twice.
        private static IEnumerable<XElement> GetTopLevelEmbeddedResources(XElement resourceXml)
        {
            // Find embedded without going down another level of embedded below.
            IEnumerable<XElement> childEmbedded = resourceXml.XPathSelectElements(".//*[*[local-name() = 'Properties' and @ResourceType]]//*[*[local-name() = 'Properties' and @ResourceType]]");
            // Example: for A containing B containing C, both selects match B and C, the second
            // matches C, and the result is B alone.
            return resourceXml.XPathSelectElements(".//*[*[local-name() = 'Properties' and @ResourceType]]").Except(childEmbedded);
        }

    }
}
