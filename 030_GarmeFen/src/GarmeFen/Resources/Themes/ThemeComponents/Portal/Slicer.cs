namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum Slicer
  {
    /// <summary>
    /// Slicer header; HeaderFontWeight has no component attribute.
    /// </summary>
    [ColorComponent] HeaderFontColor,
    HeaderFontWeight,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] FontColor,
    FontWeight
  }
}
