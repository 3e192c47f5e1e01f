namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards
{
  public enum Splitter
  {
    /// <summary>
    /// Background and images of the dashboard splitters.
    /// </summary>
    [ColorComponent] BackgroundColor,
    [ImageComponent] RowSplitterImage,
    [ImageComponent] ColumnSplitterImage
  }
}
