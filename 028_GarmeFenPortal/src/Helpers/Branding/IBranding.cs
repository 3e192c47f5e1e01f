/*
 * Read-only branding values: a custom-logo flag, optional logo, favicon and home-screen blobs, an
 * optional watermark URL, a non-null favicon URL and the theme.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources.Blobs;
using JetBrains.Annotations;

namespace GarmeFen.Portal.Helpers.Branding;

[PublicAPI]
public interface IBranding
{
    bool IsCustomLogo { get; }
    Blob? LogoLightBackground { get; }
    Blob? LogoDarkBackground { get; }
    Blob? FavIcon { get; }
    Blob? HomeScreenIcon { get; }
    string? WatermarkUrl { get; }
    string FavIconUrl { get; }
    ITheme Theme { get; }
}
