namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.StepSelector
{
  public enum BackgroundColor
  {
    /// <summary>
    /// Background color of a step in each state.
    /// </summary>
    [ColorComponent] Unselected,
    [ColorComponent] Selected,
    [ColorComponent] Adding,
    [ColorComponent] Deleting,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Disabled,
    [ColorComponent] Hover,
    [ColorComponent] Normal
  }
}
