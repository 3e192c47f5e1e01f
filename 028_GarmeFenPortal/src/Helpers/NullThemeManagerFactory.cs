/*
 * Theme manager factory that ignores its organization, resource and extra-theme arguments and
 * always returns the empty theme manager.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Helpers;

internal class NullThemeManagerFactory : GarmeFen.Resources.Themes.IThemeManagerFactory
{
    public IThemeManager Create(IOrganization organization, params ITheme[] extraThemes) => ThemeManager.Empty;

    public IThemeManager Create(Resource resource, params ITheme[] extraThemes) => ThemeManager.Empty;
}
