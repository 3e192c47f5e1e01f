/*
 * Renames one XML element inside ModelResource documents when moving from V2016P0R25 to
 * V2016P0R26: the DisconnectedResourceOfModelServerResource child of ModelServerResourceReference
 * becomes DisconnectedResourceOfModellerResourceOfIModelServer. Other resource types, and models
 * lacking either element, are returned unchanged.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R26
{
    public class From2016P0R25MicrosoftModelServerResourceUpgrader : ResourceUpgrade
    {
        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "ModelResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            var mdlEleMsr = resourceXml.Element("ModelServerResourceReference");
            if (mdlEleMsr != null)
            {
                var eleDcdRes = mdlEleMsr.Element("DisconnectedResourceOfModelServerResource");
                if (eleDcdRes != null)
                {
                    // Setting Name keeps the element's attributes and children, so only the tag
                    // changes; Element returns only the first matching child, so only that one is
                    // renamed.
                    eleDcdRes.Name = "DisconnectedResourceOfModellerResourceOfIModelServer";
                }
            }
            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public override Version FromVersion => LegacyModellerVersion.V2016P0R25;
        public override Version ToVersion => LegacyModellerVersion.V2016P0R26;
    }
}
