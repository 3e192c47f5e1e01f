/*
 * Holds the branding edit state: a view state key plus a map from each branding resource to its
 * image blob and a deleted flag. An image can be marked for removal through IsDeleted while its
 * entry stays in the map.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Helpers.Branding;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class BrandingSettingsViewState : IViewState
    {
        public BrandingSettingsViewState(ViewStateKey viewStateKey)
        {
            ViewStateKey = viewStateKey;
            Images = new Dictionary<BrandingResource, BrandingSettingsImage>();
        }

        public ViewStateKey ViewStateKey { get; }
        
        public Dictionary<BrandingResource, BrandingSettingsImage> Images { get; set; }
    }

    public class BrandingSettingsImage
    {
        public BrandingSettingsImage(Blob blob)
        {
            Blob = blob;
        }

        public Blob Blob { get; set; }
        
        public bool IsDeleted { get; set; }
    }
}
