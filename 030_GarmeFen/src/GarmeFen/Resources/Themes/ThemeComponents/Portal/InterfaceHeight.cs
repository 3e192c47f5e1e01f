namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum InterfaceHeight
  {
    /// <summary>
    /// Height of the status bar.
    /// </summary>
    StatusBar,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    Default
  }
}
