/*
 * Serves the portal's appearance settings: it reads the current logo and favicon URLs and the
 * color scheme, replaces or deletes the two branding images, changes the stored color scheme and
 * clears the theming cache. Uploaded images become blobs saved under their branding resource, and
 * a null upload deletes that resource instead. The color scheme is kept in system settings and is
 * written only when it changes. ResetAppearance chains these steps and clears the cache last.
 */
using System.Web;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.ViewStates;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers;

[TypeScriptService]
public class AppearanceCustomizationController : Controller
{
    private readonly IUrlResolver _urlResolver;
    private readonly BrandingParameters _systemBranding;
    private readonly IBrandingResourceRepository _brandingResourceRepository;
    private readonly ISystemSettingsStore _systemSettingsStore;
    private readonly IBlobFactory _blobFactory;
    private readonly IThemingCache _themingCache;

    public AppearanceCustomizationController(IUrlResolver urlResolver,
        BrandingParameters systemBranding,
        IBrandingResourceRepository brandingResourceRepository,
        ISystemSettingsStore systemSettingsStore,
        IBlobFactory blobFactory,
        IThemingCache themingCache)
    {
        _urlResolver = urlResolver;
        _systemBranding = systemBranding;
        _brandingResourceRepository = brandingResourceRepository;
        _systemSettingsStore = systemSettingsStore;
        _blobFactory = blobFactory;
        _themingCache = themingCache;
    }

    public JsonNetResult<AppearanceCustomizationViewModel> GetAppearance()
    {
        // With no stored branding parameters, a fresh JsonBrandingParameters supplies the color
        // scheme, so the response still carries a value.
        var branding = _systemBranding.Value ?? new JsonBrandingParameters();

        // Both URLs point at Branding actions rather than at blobs, so they are the same whether
        // or not a custom image is stored.
        return JsonNetResult.Create(new AppearanceCustomizationViewModel(LogoUrl: _urlResolver.Action("LogoDarkBackground", "Branding"),
            FavIconUrl: _urlResolver.Action("FavIcon", "Branding"),
            ColorScheme: branding.ColorScheme));
    }

    public void ResetAppearance()
    {
        // The cache is cleared only after all three writes, so no theme cached before the reset is
        // left behind.
        UpdateColorScheme("orange");
        UpdateBrandingImage(null, BrandingResource.LogoDarkBackground);
        UpdateBrandingImage(null, BrandingResource.FavIcon);
        ClearThemeCache();
    }

    public void UpdateLogo(HttpPostedFileBase file)
    {
        UpdateBrandingImage(file, BrandingResource.LogoDarkBackground);
    }

    public void UpdateFavIcon(HttpPostedFileBase file)
    {
        UpdateBrandingImage(file, BrandingResource.FavIcon);
    }

    private void UpdateBrandingImage(HttpPostedFileBase imageFile, BrandingResource brandingResource)
    {
        // A null file means removal, which is how ResetAppearance deletes both custom images.
        if (imageFile != null)
        {
            var image = new BrandingSettingsImage(_blobFactory.CreateBlob(new HttpFile(imageFile)));
            _brandingResourceRepository.Save(image.Blob, brandingResource);
        }
        else
        {
            _brandingResourceRepository.Delete(brandingResource);
        }
    }

    public void UpdateColorScheme(string colorScheme)
    {
        var branding = _systemBranding.Value ?? new JsonBrandingParameters();

        // An unchanged value skips the settings write: passing "orange" while "orange" is stored
        // does nothing.
        if (colorScheme != branding.ColorScheme)
        {
            branding.ColorScheme = colorScheme;

            _systemSettingsStore.ChangeSettings(writer => { SettingWriter.Set(writer, _systemBranding, branding); });
        }
    }

    /// <summary>
    /// Only ResetAppearance calls this itself; the single update methods leave the theming cache as
    /// it is.
    /// </summary>
    public void ClearThemeCache() => _themingCache.Clear();
}

[UsedInTypeScript]
public record AppearanceCustomizationViewModel(string LogoUrl, string FavIconUrl, string ColorScheme);
