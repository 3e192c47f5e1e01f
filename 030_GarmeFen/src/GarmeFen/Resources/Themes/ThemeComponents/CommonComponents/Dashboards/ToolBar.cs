namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards
{
  public enum ToolBar
  {
    /// <summary>
    /// Where the dashboard toolbar sits, measured from the top and right.
    /// </summary>
    [LengthComponent] TopOffset,
    [LengthComponent] RightOffset,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [LengthComponent] Height,
    [LengthComponent] ImageSize
  }
}
