namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.HtmlEditor
{
  public enum ToolBarOption
  {
    /// <summary>
    /// Colors and button size of the HTML editor toolbar.
    /// </summary>
    [ColorComponent] ToolBarButtonColor,
    [ColorComponent] ToolBarBackColor,
    [LengthComponent] ButtonSize,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Background,
    [ColorComponent] Color,
    [LengthComponent] PicturePadding
  }
}
