namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.NavigationPane
{
  public enum Image
  {
    /// <summary>
    /// Buttons that expand or collapse the navigation pane.
    /// </summary>
    [ImageComponent] ExpandButton,
    [ImageComponent] CollapseButton
  }
}
