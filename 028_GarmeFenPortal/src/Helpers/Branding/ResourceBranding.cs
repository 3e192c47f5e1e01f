/*
 * Serves an organization's branding from its stored branding resources, one slot per property. Any
 * slot with no stored resource is answered by the fallback branding. Each property read looks the
 * slot up again through the repository, and BrandingProvider wraps this class in CachedBranding.
 * Blobs and themes are read by id through the resource service. The watermark id becomes an image
 * URL, and the favicon id becomes a Branding/FavIcon action URL with a hash.
 */
using System;
using System.Globalization;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Controllers;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Api;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.Branding
{
	public class ResourceBranding : IBranding
	{
		private readonly IBranding _fallback;
		private readonly IInsecureResourceService _insecureResourceService;
		private readonly IBrandingResourceRepository _brandingResourceRepository;
		private readonly IUrlResolver _urlResolver;

		public ResourceBranding(
			IBranding fallback,
			IInsecureResourceService insecureResourceService,
			IBrandingResourceRepository brandingResourceRepository,
			IUrlResolver urlResolver)
		{
			_fallback = fallback;
			_insecureResourceService = insecureResourceService;
			_brandingResourceRepository = brandingResourceRepository;
			_urlResolver = urlResolver;
		}

		/// <summary>
		/// A stored dark-background logo alone marks the logo as custom; the light-background slot
		/// is not checked.
		/// </summary>
		public bool IsCustomLogo => ResourceOrFallback(BrandingResource.LogoDarkBackground, () => _fallback.IsCustomLogo, _ => true);
		public Blob LogoLightBackground => ResourceOrFallback(BrandingResource.LogoLightBackground, () => _fallback.LogoLightBackground, GetBlob);
		public Blob LogoDarkBackground => ResourceOrFallback(BrandingResource.LogoDarkBackground, () => _fallback.LogoDarkBackground, GetBlob);
		public Blob FavIcon => ResourceOrFallback(BrandingResource.FavIcon, () => _fallback.FavIcon, GetBlob);
		public Blob HomeScreenIcon => ResourceOrFallback(BrandingResource.HomeScreenIcon, () => _fallback.HomeScreenIcon, GetBlob);
		public string WatermarkUrl => ResourceOrFallback(BrandingResource.Watermark, () => _fallback.WatermarkUrl, ImageGeneratorUrlHelper.GetImageBlobUrl);
		public string FavIconUrl => ResourceOrFallback(BrandingResource.FavIcon, () => _fallback.FavIconUrl, CreateFavIconUrl);

		private string CreateFavIconUrl(Guid resourceId)
		{
			var createdTimestamp = _urlResolver.Action("FavIcon", "Branding");
			Blob blob = GetBlob(resourceId);
			// The hash joins the blob id with its modified time in hex, so the URL changes
			// whenever the stored icon is replaced or modified.
			var imageTimestamp = blob.Id + blob.Modified.ToBinary().ToString("x8", CultureInfo.InvariantCulture);

			return createdTimestamp + "?hash=" + imageTimestamp;
		}

		public ITheme Theme => ResourceOrFallback(BrandingResource.Theme, () => _fallback.Theme, GetTheme);

		private ITheme GetTheme(Guid resourceId)
		{
			try
			{
				// Any failure reading or casting the theme yields the empty theme. GetBlob, by
				// contrast, lets failures propagate.
				return (Theme) _insecureResourceService.GetResourceForRead(resourceId);
			}
			catch (Exception)
			{
				return GarmeFen.Resources.Themes.Theme.Empty;
			}
		}

		private T ResourceOrFallback<T>(BrandingResource brandingResource, Func<T> fallbackValue, Func<Guid, T> branding)
		{
			var themeResource = _brandingResourceRepository.Find(brandingResource);
			// For example, with no stored FavIcon the Maybe is empty, so FavIconUrl returns the
			// fallback's FavIconUrl.
			return themeResource.Select(branding).Or(fallbackValue);
		}

		private Blob GetBlob(Guid resourceId)
		{
			return (Blob) _insecureResourceService.GetResourceForRead(resourceId);
		}
	}
}
