namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.ReportPacks
{
  public enum ListItem
  {
    /// <summary>
    /// Settings for an item in a report pack list.
    /// </summary>
    [FontFaceComponent] FontFace,
    [LengthComponent] FontSize,
    FontWeight,
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor,
    [LengthComponent] Height,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    FontStyle
  }
}
