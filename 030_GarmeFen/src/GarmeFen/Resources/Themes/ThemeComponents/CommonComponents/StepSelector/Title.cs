namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.StepSelector
{
  public enum Title
  {
    /// <summary>
    /// Border color when a step title is hovered.
    /// </summary>
    [ColorComponent] HoverBorderColor,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] FontColor
  }
}
