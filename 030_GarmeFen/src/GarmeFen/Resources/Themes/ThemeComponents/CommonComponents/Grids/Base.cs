namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Grids
{
  public enum Base
  {
    /// <summary>
    /// The widths and styles have no component attribute, only the colors do.
    /// </summary>
    VerticalBorderWidth,
    HorizontalBorderWidth,
    [ColorComponent] VerticalBorderColor,
    [ColorComponent] HorizontalBorderColor,
    VerticalBorderStyle,
    HorizontalBorderStyle
  }
}
