namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Kpis
{
  public enum NumericIndicator
  {
    /// <summary>
    /// Colors of a numeric KPI indicator.
    /// </summary>
    [ColorComponent] BackgroundColor1,
    [ColorComponent] BackgroundColor2,
    [ColorComponent] DigitColor,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Background,
    [ColorComponent] Border,
    [ColorComponent] Text
  }
}
