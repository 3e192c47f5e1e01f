/*
 * Numbers the theme settings for pivot-table item cells: base and alternate-row backgrounds,
 * micro-chart sizes, and parent, subtotal and summary rows. The same name can carry different
 * numbers in different enums.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Items
{
    /// <summary>
    /// AlternateRow and Base each hold one color at 0, and they are the two enums here marked
    /// LocalizableEnum with ThemeText.
    /// </summary>
    [Pelvazo.Localization.LocalizableEnum(typeof(ThemeText))]
    public enum AlternateRow
    {
        [ColorComponent]
        BackgroundColor = 0
    }
    [Pelvazo.Localization.LocalizableEnum(typeof(ThemeText))]
    public enum Base
    {
        [ColorComponent]
        BackgroundColor = 0
    }
    /// <summary>
    /// All four entries are lengths. DefaultWidth comes after StatusHeight = 2, so it is 3.
    /// </summary>
    public enum MicroChart :int
    {
        [LengthComponent]
        SparkLineWidth = 0,
        [LengthComponent]
        SparkLineHeight = 1,
        [LengthComponent]
        StatusHeight = 2,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [LengthComponent] DefaultWidth
    }
    /// <summary>
    /// Shares the fifteen-entry layout of the header's ParentColumn and ParentRow value for value,
    /// with the top border at 9 to 11 and the bottom border at 12 to 14.
    /// </summary>
    public enum Parent :int
    {
        [ColorComponent]
        BackgroundColor = 0,
        [FontFaceComponent]
        FontFace = 1,
        FontSize = 2,
        FontWeight = 3,
        FontStyle = 4,
        [ColorComponent]
        FontColor = 5,
        Margin = 6,
        TextAlign = 7,
        TextDecoration = 8,
        [LengthComponent]
        BorderTopWidth = 9,
        BorderTopStyle = 10,
        [ColorComponent]
        BorderTopColor = 11,
        [LengthComponent]
        BorderBottomWidth = 12,
        BorderBottomStyle = 13,
        [ColorComponent]
        BorderBottomColor = 14
    }
    /// <summary>
    /// Same layout as Parent. Like Summary, it declares no base type, so its underlying type is
    /// int.
    /// </summary>
    public enum Subtotal
    {
        [ColorComponent]
        BackgroundColor = 0,
        [FontFaceComponent]
        FontFace = 1,
        FontSize = 2,
        FontWeight = 3,
        FontStyle = 4,
        [ColorComponent]
        FontColor = 5,
        Margin = 6,
        TextAlign = 7,
        TextDecoration = 8,
        [LengthComponent]
        BorderTopWidth = 9,
        BorderTopStyle = 10,
        [ColorComponent]
        BorderTopColor = 11,
        [LengthComponent]
        BorderBottomWidth = 12,
        BorderBottomStyle = 13,
        [ColorComponent]
        BorderBottomColor = 14
    }
    public enum Summary
    {
        [ColorComponent]
        BackgroundColor = 0,
        [FontFaceComponent]
        FontFace = 1,
        FontSize = 2,
        FontWeight = 3,
        FontStyle = 4,
        [ColorComponent]
        FontColor = 5,
        Margin = 6,
        TextAlign = 7,
        TextDecoration = 8,
        [LengthComponent]
        BorderTopWidth = 9,
        BorderTopStyle = 10,
        [ColorComponent]
        BorderTopColor = 11,
        [LengthComponent]
        BorderBottomWidth = 12,
        BorderBottomStyle = 13,
        [ColorComponent]
        BorderBottomColor = 14
    }
}
