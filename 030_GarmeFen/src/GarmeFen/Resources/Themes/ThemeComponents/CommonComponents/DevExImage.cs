/*
 * Four tree line image keys: first, middle, last and root.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents
{
  public enum DevExImage
  {
    [ImageComponent] TreeLineFirst,
    [ImageComponent] TreeLineMiddle,
    [ImageComponent] TreeLineLast,
    [ImageComponent] TreeLineRoot
  }
}
