namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.NavigationPane
{
  public enum Tree
  {
    /// <summary>
    /// Colors of the navigation pane tree.
    /// </summary>
    [ColorComponent] FontColor,
    [ColorComponent] HoverBackgroundColor,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] HoverColor,
    [ColorComponent] SelectedColor
  }
}
