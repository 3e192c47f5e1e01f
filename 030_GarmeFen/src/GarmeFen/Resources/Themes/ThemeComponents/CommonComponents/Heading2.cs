/*
 * Heading2 text keys: size as a length, color as ColorComponent.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum Heading2
  {
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor
  }
}
