/*
 * Schema step from blob version 1.0 to 2.0. It decodes the base64 payload in the Data element,
 * computes its SHA-512 hash and stores that in a Hash element of the same resource XML.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources.Blobs
{
    public class BlobHashInitializationUpgrader : ResourceUpgrade
    {
        public override Version FromVersion => BlobResourceVersion.V2016P1R01;
        public override Version ToVersion => BlobResourceVersion.V2016P1R02;

        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            var data = resourceXml.Element("Data");
            // A resource with no Data element passes through unchanged and gets no Hash element.
            if (data == null) return new ResourceUpgradeResult(resourceXml);

            // Data must be valid base64; otherwise Convert.FromBase64String throws a
            // FormatException and this step fails.
            var hash = Convert.FromBase64String(data.Value).SHA512Hash();

            // An existing Hash element is overwritten rather than added again, so running this
            // step twice still leaves exactly one Hash.
            var hashElement = resourceXml.Element("Hash");
            if (hashElement != null)
            {
                hashElement.Value = hash;
            }
            else
            {
                resourceXml.Add(new XElement("Hash") { Value = hash });
            }
            return new ResourceUpgradeResult(resourceXml);
        }
    }
}
