namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum Ribbon
  {
    /// <summary>
    /// Colors of the ribbon and its tabs.
    /// </summary>
    [ColorComponent] Background,
    [ColorComponent] TabBackground,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Font
  }
}
