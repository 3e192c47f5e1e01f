/*
 * Three button color keys, each tagged ColorComponent.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum Button
  {
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor,
    [ColorComponent] HoverColor
  }
}
