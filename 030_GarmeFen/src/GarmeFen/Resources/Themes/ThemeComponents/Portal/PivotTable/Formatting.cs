using Pelvazo.Localization;

namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable
{
  [LocalizableEnum(typeof(ThemeText))]
  public enum Formatting
  {
    /// <summary>
    /// Has no component attribute, so its kind is not given by this enum.
    /// </summary>
    EmptyCellDefaultValue,

    /// <summary>
    /// A true or false setting.
    /// </summary>
    [BooleanComponent] MemberLevelGradient,

    /// <summary>
    /// Table-wide border settings, the older form of the per-side borders in Base.
    /// </summary>
    TableBorderStyle,
    [ColorComponent] TableBorderColor,
    [LengthComponent] TableBorderWidth,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ColorComponent] Background,
    [LengthComponent] SortButtonMargin,
    TextDecoration,
    ToBeDefaultFormatted
  }
}
