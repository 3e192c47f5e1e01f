/*
 * Menu item keys: three colors plus FontSize as a length.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Menus
{
  public enum MenuItem
  {
    [ColorComponent] BackgroundColor,
    [ColorComponent] BorderColor,
    [LengthComponent] FontSize,
    [ColorComponent] FontColor
  }
}
