/*
 * Font and background colors for inactive tabs.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Tabs
{
  public enum Inactive
  {
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor
  }
}
