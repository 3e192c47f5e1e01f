/*
 * Kinds of branding resource, with explicit numeric values from 0 to 7.
 */
namespace GarmeFen.Portal.Helpers.Branding;

public enum BrandingResource
{
    Folder = 0,
    Theme = 1,
    LogoLightBackground = 2,
    LogoDarkBackground = 3,
    FavIcon = 4,
    HomeScreenIcon = 5,
    Watermark = 6,
    LoadingSplash = 7
}
