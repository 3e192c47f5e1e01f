namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.ReportPacks
{
  public enum SelectedItem
  {
    /// <summary>
    /// BorderStyle, BorderWidth and FontWeight have no component attribute.
    /// </summary>
    [ColorComponent] BackgroundColor,
    [ColorComponent] BorderColor,
    BorderStyle,
    BorderWidth,
    FontWeight,
    [ColorComponent] FontColor,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] HeaderColor,
    HeaderFontWeight
  }
}
