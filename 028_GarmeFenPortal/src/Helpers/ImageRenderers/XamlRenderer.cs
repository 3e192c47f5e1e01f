/*
 * Builds a XAML-backed PNG blob from raw bytes and attaches the URL parameters to it, after
 * resolving them through the theme.
 */
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core;
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers.ImageRenderers
{
    public class XamlRenderer
    {
        private byte[] _rawData;
        private IEnumerable<UrlParameter> _urlParameters;

        public XamlRenderer(byte[] rawData, IEnumerable<UrlParameter> urlParameters)
        {
            _rawData = rawData;
            _urlParameters = urlParameters;
        }

        public ImageBlob CreateImageBlob()
        {
            var result = new XamlPngBlob();
            result.BinaryData = _rawData;
            result.AddParametersToXamlPngBlob(ImageRenderer.ResolveComponentReferences(_urlParameters));
            return result;
        }
    }
}
