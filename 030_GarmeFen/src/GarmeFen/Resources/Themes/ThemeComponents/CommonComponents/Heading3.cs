/*
 * Heading3 text keys; FontWeight and FontStyle carry no attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum Heading3
  {
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor
  }
}
