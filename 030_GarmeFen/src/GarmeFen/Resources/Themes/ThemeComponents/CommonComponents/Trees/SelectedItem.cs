/*
 * Selected tree item keys; FontWeight and FontStyle carry no component attribute.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Trees
{
  public enum SelectedItem
  {
    [LengthComponent] FontSize,
    FontWeight,
    FontStyle,
    [ColorComponent] FontColor,
    [ColorComponent] BackgroundColor
  }
}
