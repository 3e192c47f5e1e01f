/*
 * Three color keys: border, background and foreground.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum Base
  {
    [ColorComponent] BorderColor,
    [ColorComponent] BackgroundColor,
    [ColorComponent] ForegroundColor
  }
}
