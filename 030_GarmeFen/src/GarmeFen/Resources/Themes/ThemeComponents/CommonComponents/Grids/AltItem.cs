/*
 * Font and background colors for alternate grid items.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids
{
  public enum AltItem
  {
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor
  }
}
