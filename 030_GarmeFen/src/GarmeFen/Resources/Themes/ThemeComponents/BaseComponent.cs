/*
 * Lists the base theme keys, each tagged by attribute as a font face or a color. Enum values
 * follow declaration order, and LocalizableEnum localizes the captions through ThemeText.
 */
using Pelvazo.Localization;

namespace GarmeFen.Resources.Themes.ThemeComponents
{
  [LocalizableEnum(typeof(ThemeText))]
  public enum BaseComponent
  {
    /// <summary>
    /// Undefined has value 0, so it is the default of an unset BaseComponent; it carries no
    /// component attribute.
    /// </summary>
    Undefined,
    /// <summary>
    /// HeadingFontFace and NormalFontFace are the only font faces before the appended block; every
    /// key after them up to Black is a color.
    /// </summary>
    [FontFaceComponent] HeadingFontFace,
    [FontFaceComponent] NormalFontFace,
    [ColorComponent] LightText,
    [ColorComponent] DarkText,
    [ColorComponent] LabelText,
    [ColorComponent] PageBackground,
    [ColorComponent] LightBackground,
    [ColorComponent] DarkBackground,
    [ColorComponent] MediumBackground,
    [ColorComponent] Background,
    [ColorComponent] Accent1,
    [ColorComponent] Accent2,
    [ColorComponent] Accent3,
    [ColorComponent] Accent4,
    [ColorComponent] Accent5,
    [ColorComponent] Accent6,
    [ColorComponent] GoodColor,
    [ColorComponent] BadColor,
    [ColorComponent] SelectionColor,
    [ColorComponent] PrimaryColor,
    [ColorComponent] HighlightColor,
    [ColorComponent] TextHighlightColor,
    [ColorComponent] SelectionFontColor,
    [ColorComponent] White,
    [ColorComponent] Black,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] ActiveBackground,
    [ColorComponent] ActiveBorder,
    [ColorComponent] ActiveText,
    /// <summary>
    /// CodeFont is the one font face among the appended keys; every other appended key is a color.
    /// </summary>
    [FontFaceComponent] CodeFont,
    [ColorComponent] InactiveBackground,
    [ColorComponent] InactiveBorder,
    [ColorComponent] InactiveHighlight,
    [ColorComponent] InactiveText,
    [ColorComponent] InputFieldBackgroundActive,
    [ColorComponent] InputFieldBorder,
    [ColorComponent] InputFieldDisabledBackground,
    [ColorComponent] InputFieldText,
    [ColorComponent] InputFieldTextActive,
    [ColorComponent] NormalSeries1,
    [ColorComponent] NormalSeries2,
    [ColorComponent] NormalSeries3,
    [ColorComponent] NormalSeries4,
    [ColorComponent] NormalSeries5,
    [ColorComponent] NormalSeries6,
    [ColorComponent] ReversedText,
    [ColorComponent] TopLevelBackground
  }
}
