/*
 * One color key for disabled menu item font.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Menus
{
  public enum DisabledItem
  {
    [ColorComponent] FontColor
  }
}
