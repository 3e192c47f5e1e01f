/*
 * Registers a data source step from legacy modeller version V2016P0R74 to V2016P1R01. Upgrade
 * returns the resource XML unchanged, so only the version moves.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2016P1R01
{
    class FromLegacyV2016P0R74ToV2016P1R01BridgingUpgrader : ResourceUpgrade
    {
        public override Version FromVersion
            => LegacyModellerVersion.V2016P0R74;

        public override Version ToVersion
            => LegacyModellerVersion.V2016P1R01;

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // Wraps the same XElement instance it was given, and it does not use the resource XML
            // provider.
            return new ResourceUpgradeResult(resourceXml);
        }
    }
}
