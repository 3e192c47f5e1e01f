/*
 * A solution-content step whose FromVersion and ToVersion are both 2019.3; Upgrade and Downgrade
 * each hand back the same XML element wrapped in a result.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.SolutionResource
{
    public class FromV2019P3SolutionContentUpgrader : ResourceUpgrade
    {
        public override Version FromVersion => new Version(2019, 3);
        public override Version ToVersion => new Version(2019, 3);

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger,
            IResourceXmlProvider resourceXmlProvider)
        {
            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion,
            IUpgradeMessageLogger logger)
        {
            // Unlike the 2019.2 publisher step, downgrade is allowed and returns the XML unchanged
            // for any export version.
            return new ResourceUpgradeResult(resourceXml);
        }
    }
}
