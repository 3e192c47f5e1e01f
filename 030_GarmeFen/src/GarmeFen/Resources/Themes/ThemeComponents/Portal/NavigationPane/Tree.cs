namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.NavigationPane
{
  public enum Tree
  {
    /// <summary>
    /// Colors of the navigation pane tree.
    /// </summary>
    [ColorComponent] FontColor,
    [ColorComponent] HoverBackgroundColor
  }
}
