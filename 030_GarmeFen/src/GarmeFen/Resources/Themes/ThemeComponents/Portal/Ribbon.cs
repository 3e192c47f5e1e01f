namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum Ribbon
  {
    /// <summary>
    /// Colors of the ribbon and its tabs.
    /// </summary>
    [ColorComponent] Background,
    [ColorComponent] TabBackground
  }
}
