/*
 * One TextComponent key, PageBreak, for HtmlEditor tokens.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.HtmlEditor
{
  public enum TokenText
  {
    [TextComponent] PageBreak
  }
}
