/*
 * Heading1 text keys; only FontSize and FontColor carry attributes.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum Heading1
  {
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor
  }
}
