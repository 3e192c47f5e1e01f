/*
 * One background color key for menu breaks.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Menus
{
  public enum MenuBreak
  {
    [ColorComponent] BackgroundColor
  }
}
