namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum Slicer
  {
    /// <summary>
    /// Slicer header; HeaderFontWeight has no component attribute.
    /// </summary>
    [ColorComponent] HeaderFontColor,
    HeaderFontWeight
  }
}
