/*
 * Image keys for the color picker: a more-colors button and the parts of its popup. Every member
 * is tagged ImageComponent.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.Portal
{
  public enum ColorPicker
  {
    // MORE COLOR BUTTON
    [ImageComponent] MoreColors,

    // POPUP
    [ImageComponent] Background,
    [ImageComponent] Overlay,
    [ImageComponent] Indicator,
    [ImageComponent] Select,
    [ImageComponent] Red,
    [ImageComponent] Green,
    [ImageComponent] Blue,
    [ImageComponent] Hue,
    [ImageComponent] Saturation,
    [ImageComponent] Brightness,
    [ImageComponent] Hex
  }
}
