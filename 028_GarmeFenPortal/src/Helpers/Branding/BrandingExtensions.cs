/*
 * Maps a BrandingResource slot to the matching image blob on a branding. Slots with no image
 * property here, such as Folder, Theme, Watermark or LoadingSplash, yield null.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Portal.Helpers.Branding
{
	public static class BrandingExtensions
	{
		public static Blob GetBrandingResource(this IBranding branding, BrandingResource brandingResource)
		{
			switch (brandingResource)
			{
				case BrandingResource.LogoLightBackground:
					return branding.LogoLightBackground;
				case BrandingResource.LogoDarkBackground:
					return branding.LogoDarkBackground;
				case BrandingResource.FavIcon:
					return branding.FavIcon;
				case BrandingResource.HomeScreenIcon:
					return branding.HomeScreenIcon;
				default:
					return null;
			}
		}
	}
}
