/*
 * Heading text keys with no size; only FontColor has an attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum HeadingText
  {
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor
  }
}
