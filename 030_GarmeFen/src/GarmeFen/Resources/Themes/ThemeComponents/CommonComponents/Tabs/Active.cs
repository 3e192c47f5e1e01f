/*
 * One background color key for the active tab.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Tabs
{
  public enum Active
  {
    [ColorComponent] BackgroundColor
  }
}
