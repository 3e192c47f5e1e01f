namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.Import
{
  /// <summary>
  /// Colors of the steps in the new import wizard left pane
  /// </summary>
  public enum Steps
  {
    /// <summary>
    /// Color of a step in each state.
    /// </summary>
    [ColorComponent] Color,
    [ColorComponent] ActiveColor,
    [ColorComponent] VisitedColor,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Complete,
    [ColorComponent] CompleteBorder,
    [ColorComponent] Text
  }
}
