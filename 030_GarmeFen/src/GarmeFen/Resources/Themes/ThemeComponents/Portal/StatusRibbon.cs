namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum StatusRibbon
  {
    /// <summary>
    /// Colors of the status ribbon.
    /// </summary>
    [ColorComponent] Background,
    [ColorComponent] FontColor,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Font
  }
}
