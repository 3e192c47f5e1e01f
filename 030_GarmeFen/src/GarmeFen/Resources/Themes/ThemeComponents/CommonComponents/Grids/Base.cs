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
    HorizontalBorderStyle,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] BorderColor,
    BorderStyle,
    [LengthComponent] BorderWidth,
    [ColorComponent] MajorBorderColor,
    MajorBorderStyle,
    [LengthComponent] MajorBorderWidth
  }
}
