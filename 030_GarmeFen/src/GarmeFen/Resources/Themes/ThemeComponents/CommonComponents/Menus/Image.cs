namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Menus
{
  public enum Image
  {
    /// <summary>
    /// Images used in menus.
    /// </summary>
    [ImageComponent] SideImage,
    [ImageComponent] Check,
    [ImageComponent] GrayCheck,
    [ImageComponent] Expandable,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ImageComponent] MenuArrow,
    [ImageComponent] MenuIcon
  }
}
