/*
 * During the V2015P0R15 to V2015P0R16 upgrade, appends an empty Modules element to a
 * ModelResource's root element. Other resource types pass through unchanged, and no new resources
 * are created.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R15
{
    public class FromV2015P0R15AddModelModulesUpgrader : ResourceUpgrade
    {
        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "ModelResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }
            // The new element goes last among the root's children and has no content or
            // attributes.
            resourceXml.Add(new XElement("Modules"));
            return new ResourceUpgradeResult(resourceXml);
        }

        public override Version FromVersion => LegacyModellerVersion.V2015P0R15;

        public override Version ToVersion => LegacyModellerVersion.V2015P0R16;

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
