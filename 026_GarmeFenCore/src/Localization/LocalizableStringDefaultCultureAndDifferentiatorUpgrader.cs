/*
 * Upgrade step for stored resources that applies the localizable-string upgrade between the
 * versions given at construction. It edits the supplied XML in place and returns that same element
 * wrapped in a result.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization
{
    public class LocalizableStringDefaultCultureAndDifferentiatorUpgrader : ResourceUpgrade
    {
        public LocalizableStringDefaultCultureAndDifferentiatorUpgrader(Version fromVersion, Version toVersion)
        {
            FromVersion = fromVersion;
            ToVersion = toVersion;
        }

        public override Version FromVersion { get; }
        public override Version ToVersion { get; }

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(resourceXml);
            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            // No reverse step exists, so every downgrade request fails with NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
