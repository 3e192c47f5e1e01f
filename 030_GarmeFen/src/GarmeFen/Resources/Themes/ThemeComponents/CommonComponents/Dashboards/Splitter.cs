namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards
{
  public enum Splitter
  {
    /// <summary>
    /// Background and images of the dashboard splitters.
    /// </summary>
    [ColorComponent] BackgroundColor,
    [ImageComponent] RowSplitterImage,
    [ImageComponent] ColumnSplitterImage,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Color,
    [ImageComponent] HorzSplitter,
    [ImageComponent] VertSplitter
  }
}
