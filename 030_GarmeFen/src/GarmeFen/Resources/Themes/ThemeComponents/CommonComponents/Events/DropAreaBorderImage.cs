/*
 * Image keys for the eight border pieces of a drop area: four corners and four edge centers, with
 * no middle center.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Events
{
  public enum DropAreaBorderImage
  {
    [ImageComponent] TopLeft,
    [ImageComponent] TopCenter,
    [ImageComponent] TopRight,
    [ImageComponent] MiddleLeft,
    [ImageComponent] MiddleRight,
    [ImageComponent] BottomLeft,
    [ImageComponent] BottomCenter,
    [ImageComponent] BottomRight
  }
}
