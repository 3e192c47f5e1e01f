/*
 * Builds theme managers from layered themes. The list starts with a process-wide base theme, then
 * the organization's branding theme, then any caller-supplied extras, in that order. The resource
 * overload resolves the organization from the resource's properties, falling back to the current
 * organization. It also inserts the resource's local theme, or an empty theme, before the extras.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Resources.Themes;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Helpers;

[InstancePerDependency(As = [typeof(GarmeFen.Resources.Themes.IThemeManagerFactory)])]
public class ThemeManagerFactory : GarmeFen.Resources.Themes.IThemeManagerFactory
{
    /// <summary>
    /// The base theme is built once, on first use, and is shared by every factory instance even
    /// though each dependency gets its own factory.
    /// </summary>
    private static readonly Lazy<ITheme> DefaultTheme = new(BaseThemeBuilder.BuildBaseTheme);

    private readonly IBrandingProvider _brandingProvider;
    private readonly IResourceOrganizationResolver _resourceOrganizationResolver;

    public ThemeManagerFactory(IBrandingProvider brandingProvider, IResourceOrganizationResolver resourceOrganizationResolver)
    {
        _brandingProvider = brandingProvider;
        _resourceOrganizationResolver = resourceOrganizationResolver;
    }

    public IThemeManager Create(IOrganization organization, params ITheme[] extraThemes)
    {
        // Only this overload guards against null; the resource overload dereferences
        // resource.Properties directly.
        if (organization is null) throw new ArgumentNullException(nameof(organization));

        var themes = new[]
                     {
                             DefaultTheme.Value,
                             _brandingProvider.For(organization).Theme
                     };
        var rit = extraThemes;

        return new PortalThemeManager([..themes, ..rit]);
    }

    public IThemeManager Create(Resource resource, params ITheme[] extraThemes)
    {
        var organization = _resourceOrganizationResolver.Organization(resource.Properties) ?? Organization.CurrentSafe;
        var themes = new List<ITheme> {DefaultTheme.Value, _brandingProvider.For(organization).Theme};

        // A null local theme is replaced with Theme.Empty, so the list always has three entries
        // before the extras. For example, two extra themes give five themes in total.
        themes.Add(resource.IfIs<IThemeable, ITheme>(t => t.LocalTheme) ?? Theme.Empty);
        themes.AddRange(extraThemes);

        return new PortalThemeManager([.. themes]);
    }
}
