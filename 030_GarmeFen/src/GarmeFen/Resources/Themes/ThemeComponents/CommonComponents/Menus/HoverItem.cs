/*
 * Font and background colors for a hovered menu item.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Menus
{
  public enum HoverItem
  {
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor
  }
}
