/*
 * Gzip-compresses the text of a resource's JsonString element in place. The from and to versions
 * come from the constructor rather than being fixed, so the same step can be registered for any
 * version pair.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R07
{
    public class CompressedJsonStringUpgrader : ResourceUpgrade
    {
        /// <summary>
        /// The versions are set once here and are read-only afterwards.
        /// </summary>
        public CompressedJsonStringUpgrader(Version fromVersion, Version toVersion)
        {
            FromVersion = fromVersion;
            ToVersion = toVersion;
        }

        public override Version FromVersion { get; }
        
        public override Version ToVersion { get; }

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            var jsonStringElement = resourceXml.Element("JsonString");
            if (jsonStringElement == null)
            {
                // Gracefully handle missing JsonString
                return new ResourceUpgradeResult(resourceXml);
            }

            // The compressed form replaces the plain JSON. Text that is already compressed would
            // be compressed again, so this step must sit at the version where plain text is
            // stored.
            jsonStringElement.SetValue(jsonStringElement.Value.GZipCompressString());

            return new ResourceUpgradeResult(resourceXml);
        }

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
