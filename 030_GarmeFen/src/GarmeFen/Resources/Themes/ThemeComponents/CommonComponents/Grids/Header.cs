/*
 * Grid header font keys plus a background color; FontWeight and FontStyle carry no attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids
{
  public enum Header
  {
    [FontFaceComponent] FontFace,
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor
  }
}
