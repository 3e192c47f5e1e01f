namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.StepSelector
{
  public enum Title
  {
    /// <summary>
    /// Border color when a step title is hovered.
    /// </summary>
    [ColorComponent] HoverBorderColor
  }
}
