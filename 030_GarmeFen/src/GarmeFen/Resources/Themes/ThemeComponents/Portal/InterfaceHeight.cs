namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum InterfaceHeight
  {
    /// <summary>
    /// Height of the status bar.
    /// </summary>
    StatusBar
  }
}
