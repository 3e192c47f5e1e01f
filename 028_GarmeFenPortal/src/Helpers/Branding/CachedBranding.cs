/*
 * Wraps another branding and keeps each blob, URL and theme it returns in the shared theming
 * cache. The cache key is the organization id followed by a fixed name for each property, so
 * separate CachedBranding instances for one organization reuse the same entries. IsCustomLogo is
 * passed through without caching.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Branding
{
	public class CachedBranding : IBranding
	{
		private readonly IBranding _branding;
		private readonly OrganizationId _organizationId;
		private readonly IThemingCache _themingCache;
		private const string WatermarkKey = "Branding_WaterMark";
		private const string FavIconKey = "Branding_FavIcon";
		private const string DefaultThemeKey = "Branding_DefaultTheme";
		private const string LogoLightBackgroundKey = "Branding_LogoLightBackground";
		private const string LogoDarkBackgroundKey = "Branding_LogoDarkBackground";
		private const string FavIconBlobKey = "Branding_FavIconBlob";
		private const string HomeScreenIconKey = "Branding_HomeScreenIcon";

		public CachedBranding(IBranding branding, OrganizationId organizationId, IThemingCache themingCache)
		{
			_branding = branding;
			_organizationId = organizationId;
			_themingCache = themingCache;
		}

		public bool IsCustomLogo => _branding.IsCustomLogo;
		public Blob LogoLightBackground => GetOrCache(LogoLightBackgroundKey, () => _branding.LogoLightBackground);
		public Blob LogoDarkBackground => GetOrCache(LogoDarkBackgroundKey, () => _branding.LogoDarkBackground);
		public Blob FavIcon => GetOrCache(FavIconBlobKey, () => _branding.FavIcon);
		public Blob HomeScreenIcon => GetOrCache(HomeScreenIconKey, () => _branding.HomeScreenIcon);
		public string WatermarkUrl => GetOrCache(WatermarkKey, () => _branding.WatermarkUrl);
		public string FavIconUrl => GetOrCache(FavIconKey, () => _branding.FavIconUrl);
		public ITheme Theme => GetOrCache(DefaultThemeKey, () => _branding.Theme);

		private T GetOrCache<T>(string cacheKey, Func<T> getBranding) where T : class
		{
			// The id's string form is the key prefix; with a null id the key is just the property
			// name, shared by every branding built without an id.
			cacheKey = _organizationId?.ToString() + cacheKey;
			// A cached null fails the type test, so a property whose source returns null is
			// fetched and inserted again on every read.
			if (!(_themingCache[cacheKey] is T item))
			{
				item = getBranding();
				_themingCache.Insert(cacheKey, item);
			}
			return item;
		}
	}
}
