namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.NavigationPane
{
  public enum Image
  {
    /// <summary>
    /// Buttons that expand or collapse the navigation pane.
    /// </summary>
    [ImageComponent] ExpandButton,
    [ImageComponent] CollapseButton,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ImageComponent] Arrow,
    [ImageComponent] ShowArrow
  }
}
