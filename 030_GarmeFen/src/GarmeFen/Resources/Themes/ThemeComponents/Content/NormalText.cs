/*
 * Content text keys for size, color and font face.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.Content
{
  public enum NormalText
  {
    [LengthComponent] FontSize,
    [ColorComponent] FontColor,
    [FontFaceComponent] FontFace
  }
}
