/*
 * Decides whether resource XML may be converted to a target schema version, then hands the
 * conversion to the resource type's own upgrade chain. ResourceUpgrader runs the embedded-resource
 * check first, the version range check second and ConvertResource last. A failed check throws
 * InvalidOperationException or ResourceVersionMismatchException rather than returning a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    public class ResourceUpgradeStrategy : IResourceVersionConverterStrategy
    {
        public void EnsureEmbeddedResourcesCanConvert(XElement resourceXml, Version toVersion, bool isEmbedded, ResourceTypeInfo resourceTypeInfo, IEnumerable<XElement> embeddedResources)
        {
            // Converting straight to the current schema, with no upgrade on the way needing
            // prerequisites, is allowed whether or not the resource is embedded.
            if (toVersion == resourceTypeInfo.CurrentSchemaVersion && !UpgradeHasPrerequisites(resourceTypeInfo, resourceXml.GetSchemaVersion(), toVersion))
                return;

            if (SupportsPartialUpgrades(isEmbedded, embeddedResources)) 
                return;

            throw new InvalidOperationException("Embedded resources must be upgraded in one go with no external dependencies: " + resourceXml.ResourceTypeName());
        }

        private static bool UpgradeHasPrerequisites(ResourceTypeInfo resourceTypeInfo, Version fromVersion, Version toVersion)
        {
            // An upgrade counts only when it lies wholly inside the range; going from 1.0 to 3.0,
            // both 1.0→2.0 and 2.0→3.0 count.
            return resourceTypeInfo.Upgrades.Where(u => u.FromVersion >= fromVersion && u.ToVersion <= toVersion).SelectMany(u => u.Prerequisites).Any();
        }

        private static bool SupportsPartialUpgrades(bool isEmbedded, IEnumerable<XElement> children)
        {
            // Only a top-level resource with no embedded children may stop short of the current
            // version or need prerequisites.
            return !isEmbedded && children.None();
        }

        public void EnsureResourceCanConvert(XElement resourceXml, Version toVersion, ResourceTypeInfo resourceTypeInfo)
        {
            var resourceSchemaVersion = resourceXml.GetSchemaVersion();

            // Both bounds are inclusive, so a resource exactly at the minimum or current version
            // passes.
            if (resourceSchemaVersion < resourceTypeInfo.MinimumUpgradableSchemaVersion)
                throw ResourceVersionMismatchException.FromResourceXml(resourceXml, resourceTypeInfo.MinimumUpgradableSchemaVersion);

            if (resourceSchemaVersion > resourceTypeInfo.CurrentSchemaVersion)
                throw ResourceVersionMismatchException.FromResourceXml(resourceXml, resourceTypeInfo.CurrentSchemaVersion);
        }

        public ResourceUpgradeResult ConvertResource(XElement resourceXml, Version toVersion, IResourceXmlProvider resourceXmlProvider, ResourceTypeInfo resourceTypeInfo)
        {
            return resourceTypeInfo.Upgrade(resourceXml, toVersion, resourceXmlProvider);
        }
    }
}
