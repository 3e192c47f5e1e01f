namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Trees
{
  public enum Item
  {
    /// <summary>
    /// AlternateBackgroundColor is used for alternating tree rows.
    /// </summary>
    [FontFaceComponent] FontFace,
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor,
    [ColorComponent] AlternateBackgroundColor
  }
}
