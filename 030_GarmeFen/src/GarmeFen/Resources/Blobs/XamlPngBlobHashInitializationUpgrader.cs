/*
 * Brings stored XamlPngBlob XML from schema 2.0 to 3.0 by writing a SHA-512 hash of the Data
 * element's UTF-8 text into a Hash element, replacing any existing one. The XML is changed in
 * place, and the same element is returned in the result.
 */
using System;
using System.Text;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Resources.Blobs
{
    public class XamlPngBlobHashInitializationUpgrader : ResourceUpgrade
    {
        public override Version FromVersion => XamlPngBlobVersion.V2016P1R02;

        public override Version ToVersion => XamlPngBlobVersion.V2016P1R03;

        public XElement Upgrade(XElement resourceXml, Version oldSchemaVersion)
        {
            // XML already at 3.0 or later needs nothing; older XML runs the full upgrade with a
            // null logger and provider, which that method never uses.
            if (oldSchemaVersion >= ToVersion)
            {
                return resourceXml;
            }

            return Upgrade(resourceXml, null, null).UpgradedXml;
        }

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            var dataElement = resourceXml.Element("Data");
            // Without Data there is nothing to hash, so no Hash element is added.
            if (dataElement == null)
                return new ResourceUpgradeResult(resourceXml);
            var data = dataElement.Value;
            var hash = Encoding.UTF8.GetBytes(data).SHA512Hash();
            var hashElement = resourceXml.Element("Hash");
            if (hashElement != null)
                hashElement.Value = hash;
            else
                resourceXml.Add(new XElement("Hash") { Value = hash });

            return new ResourceUpgradeResult(resourceXml);
        }
    }
}
