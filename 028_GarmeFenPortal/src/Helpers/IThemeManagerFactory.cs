/*
 * Creates a theme manager for either an organization or a resource, and accepts any number of
 * extra themes, including none.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Helpers
{
    public interface IThemeManagerFactory
    {
        IThemeManager Create(IOrganization organization, params ITheme[] extraThemes);
        IThemeManager Create(Resource resource, params ITheme[] extraThemes);
    }
}
