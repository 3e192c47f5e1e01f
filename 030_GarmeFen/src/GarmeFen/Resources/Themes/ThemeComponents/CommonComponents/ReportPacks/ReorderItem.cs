/*
 * Reorder item border and background keys; BorderStyle and BorderWidth are unattributed.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.ReportPacks
{
  public enum ReorderItem
  {
    [ColorComponent] BackgroundColor,
    [ColorComponent] BorderColor,
    BorderStyle,
    BorderWidth
  }
}
