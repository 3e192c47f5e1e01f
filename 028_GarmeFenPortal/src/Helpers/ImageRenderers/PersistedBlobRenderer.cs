/*
 * Loads a stored image resource by id for the current user. When URL parameters are supplied, it
 * attaches them, resolved through the theme, to XAML-backed PNG blobs; other blob types are
 * returned unchanged.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Blobs;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.ImageRenderers
{
    public class PersistedBlobRenderer
    {
        private Guid _resourceId;
        private IEnumerable<UrlParameter> _urlParameters;

        public PersistedBlobRenderer(Guid resourceId, IEnumerable<UrlParameter> urlParameters)
        {
            _resourceId = resourceId;
            _urlParameters = urlParameters;
        }

        public ImageBlob CreateImageBlob()
        {
            // The 'as' cast yields null when the resource is not an ImageBlob, and with no
            // parameters that null is returned as is.
            ImageBlob imageBlob = SecureResourceService.Static.GetResourceForWrite(_resourceId, User.CurrentUser) as ImageBlob;
            if (_urlParameters.None())
                return imageBlob;

            imageBlob.IfIs<XamlPngBlob>(xamlBlob =>
            {
                xamlBlob.AddParametersToXamlPngBlob(ImageRenderer.ResolveComponentReferences(_urlParameters));
            });

            return imageBlob;
        }
    }
}
