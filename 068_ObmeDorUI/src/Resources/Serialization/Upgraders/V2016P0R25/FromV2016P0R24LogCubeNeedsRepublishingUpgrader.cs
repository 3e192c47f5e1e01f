/*
 * Marks every ModelResource as needing republishing when moving from V2016P0R24 to V2016P0R25. It
 * logs an upgrade message and overwrites the Modified property with the current UTC time from the
 * injected IClock. Other resource types pass through untouched, and the XML is edited in place and
 * returned.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.UI.Localization;
using Pelvazo.Text.Xml;
using Pelvazo.Time;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R25
{
    public class FromV2016P0R24LogCubeNeedsRepublishingUpgrader : ResourceUpgrade
    {
        private readonly IClock clock;
        public FromV2016P0R24LogCubeNeedsRepublishingUpgrader(IClock clock) => this.clock = clock;

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) == "ModelResource")
            {
                UpgradeModelResource(resourceXml, logger);
            }

            return new ResourceUpgradeResult(resourceXml);
        }

        private void UpgradeModelResource(XElement resourceXml, IUpgradeMessageLogger logger)
        {
            // The message is logged even when there is no Modified element to update.
            logger.Log(new UpgradeMessage(UpgradeMessageText.FromV2016P0R24CubeNeedsRepublishing));
            TriggerPublish(resourceXml);
        }

        private void TriggerPublish(XElement resourceXml)
        {
           var modifiedElement = ResourceXml.GetPropertiesElement(resourceXml).GetElement("Modified");
           if (modifiedElement != null)
           {
            // The "O" round-trip format with the invariant culture gives an ISO 8601 timestamp
            // with fractional seconds and a time zone designator, independent of the machine's
            // locale.
            modifiedElement.Value = clock.UtcNow.ToString("O", CultureInfo.InvariantCulture);
           }
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public override Version FromVersion => LegacyModellerVersion.V2016P0R24;
        public override Version ToVersion => LegacyModellerVersion.V2016P0R25;
    }
}
