/*
 * Produces an SVG image blob by decoding the raw bytes as UTF-8 text, substituting template
 * placeholders from the URL parameters, and encoding the result back to UTF-8.
 */
using System.Collections.Generic;
using System.Text;
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.ImageRenderers
{
    public class SvgRenderer
    {
        private byte[] _rawData;
        private IEnumerable<UrlParameter> _urlParameters;

        public SvgRenderer(byte[] rawData, IEnumerable<UrlParameter> urlParameters)
        {
            _rawData = rawData;
            _urlParameters = urlParameters;
        }

        public ImageBlob CreateImageBlob()
        {
            return new ImageBlob
            {
                BinaryData = BuildBinaryData(),
                MimeType = "image/svg+xml"
            };
        }

        private byte[] BuildBinaryData()
        {
            var datastring = Encoding.UTF8.GetString(_rawData);
            foreach (var kvp in ImageRenderer.ResolveComponentReferences(_urlParameters))
            {
                // Each key K replaces every '@@K' in the text with the escaped value. For example,
                // the parameter Color=Red turns each '@@Color' into 'Red'; placeholders with no
                // matching parameter remain in the output.
                datastring = datastring.Replace(string.Format("@@{0}", kvp.Key),
                                                    kvp.Value.EscapeForXml());
            }
            return Encoding.UTF8.GetBytes(datastring);
        }
    }
}
