/*
 * Upgrades a resource's XML from 2019.2 to 2019.3 by rewriting its Version element. The stored
 * text is parsed as an invariant-culture double and written back through ToVersionString.
 * Downgrade is not supported and throws.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.SolutionResource
{
    public class FromV2019P2SolutionResourcePublisherUpgrader : ResourceUpgrade
    {
        public override Version FromVersion => new Version("2019.2");
        public override Version ToVersion => new Version("2019.3");


        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger,
            IResourceXmlProvider resourceXmlProvider)
        {
            var version = resourceXml.Element("Version");
            // With no Version element the XML passes through untouched. Invariant culture makes
            // "2019.2" parse with a period on any machine locale, and text that isn't a number
            // makes double.Parse throw.
            if (version != null)
            {
                var v = version.Value;
                // SolutionResourcePublisher standardization with SolutionResource
                version.Value = double.Parse(v, CultureInfo.InvariantCulture).ToVersionString();
            }
            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion,
            IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
