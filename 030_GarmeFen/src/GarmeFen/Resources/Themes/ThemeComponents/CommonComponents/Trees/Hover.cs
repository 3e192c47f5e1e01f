/*
 * Hover keys; FontColor lacks the ColorComponent attribute that BackgroundColor has.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Trees
{
  public enum Hover
  {
    [ColorComponent] BackgroundColor,
    FontColor
  }
}
