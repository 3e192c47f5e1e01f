/*
 * Normal text keys; FontWeight and FontStyle carry no component attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum NormalText
  {
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor,
    [ColorComponent] DisabledColor
  }
}
