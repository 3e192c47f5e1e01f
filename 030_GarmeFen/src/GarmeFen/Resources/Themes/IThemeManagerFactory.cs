/*
 * Creates a theme manager for an organization or a resource, plus any number of extra themes
 * passed as params.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.Themes
{
  public interface IThemeManagerFactory
  {
    IThemeManager Create(IOrganization organization, params ITheme[] extraThemes);
    IThemeManager Create(Resource resource, params ITheme[] extraThemes);
  }
}
