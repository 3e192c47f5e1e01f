namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum StatusRibbon
  {
    /// <summary>
    /// Colors of the status ribbon.
    /// </summary>
    [ColorComponent] Background,
    [ColorComponent] FontColor
  }
}
