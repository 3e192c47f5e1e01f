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
    [ColorComponent] AlternateBackgroundColor,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Border
  }
}
