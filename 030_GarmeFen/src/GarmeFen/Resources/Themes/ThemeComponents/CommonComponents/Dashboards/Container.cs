namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards
{
  public enum Container
  {
    [LengthComponent] TopOffset, // controls how far down cells are offset from the top of the dashboard
    [LengthComponent] LeftOffset, // controls how for right cells are offset from the left of the dashboard
    /// <summary>
    /// Has no component attribute, unlike the offsets.
    /// </summary>
    BackgroundColor,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [LengthComponent] HorizontalPadding,
    [LengthComponent] VerticalPadding
  }
}
