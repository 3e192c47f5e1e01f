/*
 * Caption font keys; FontWeight and FontStyle carry no component attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum Caption
  {
    [FontFaceComponent] FontFace,
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor
  }
}
