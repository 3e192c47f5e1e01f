/*
 * Numbers the theme settings for each kind of pivot-table header cell: a base header, column and
 * row headers, and parent, subtotal and summary variants for both columns and rows. Every member
 * has an explicit value, so declaration order does not change any integer. The enums fall into
 * three shapes. Base holds ten text settings numbered 0 to 9. Column and Row repeat those ten and
 * add border widths, colors and styles up to 21. The six Parent, Subtotal and Summary enums share
 * one fifteen-entry layout numbered 0 to 14.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Header
{
    /// <summary>
    /// Base is the only enum here marked LocalizableEnum, with ThemeText as its argument.
    /// </summary>
    [Pelvazo.Localization.LocalizableEnum(typeof(ThemeText))]
    public enum Base :int
    {
        VerticalAlign = 0,
        [FontFaceComponent]
        FontFace = 1,
        [LengthComponent]
        FontSize = 2,
        FontWeight = 3,
        FontStyle = 4,
        TextDecoration = 5,
        [ColorComponent]
        FontColor = 6,
        [ColorComponent]
        BackgroundColor = 7,
        [LengthComponent]
        Margin = 8,
        TextAlign = 9
    }
    /// <summary>
    /// Numbers 0 to 9 match Base entry for entry, so casting a Base value lands on the same-named
    /// setting here. Numbers 10 to 21 add width, color and style for the top, left, vertical and
    /// horizontal borders.
    /// </summary>
    public enum Column :int
    {
        VerticalAlign = 0,
        [FontFaceComponent]
        FontFace = 1,
        [LengthComponent]
        FontSize = 2,
        FontWeight = 3,
        FontStyle = 4,
        TextDecoration = 5,
        [ColorComponent]
        FontColor = 6,
        [ColorComponent]
        BackgroundColor = 7,
        [LengthComponent]
        Margin = 8,
        TextAlign = 9,
        [LengthComponent]
        TopBorderWidth = 10,
        [LengthComponent]
        LeftBorderWidth = 11,
        [LengthComponent]
        VerticalBorderWidth = 12,
        [LengthComponent]
        HorizontalBorderWidth = 13,
        [ColorComponent]
        TopBorderColor = 14,
        [ColorComponent]
        LeftBorderColor = 15,
        [ColorComponent]
        VerticalBorderColor = 16,
        [ColorComponent]
        HorizontalBorderColor = 17,
        TopBorderStyle = 18,
        LeftBorderStyle = 19,
        VerticalBorderStyle = 20,
        HorizontalBorderStyle = 21
    }
    /// <summary>
    /// Uses a different order from Column. BackgroundColor is 0 here but 7 in Column, and FontColor
    /// is 5 here but 6 there, so casting between the two shapes lands on a different setting.
    /// FontSize and Margin have no LengthComponent here, while the border widths at 9 and 12 do.
    /// </summary>
    public enum ParentColumn :int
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
        /// <summary>
        /// The top border takes 9 to 11 and the bottom border takes 12 to 14, each as width, style
        /// and color.
        /// </summary>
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
    /// Same names, numbers and attributes as ParentColumn, entry for entry.
    /// </summary>
    public enum ParentRow :int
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
    /// Identical in names, numbers and attributes to Column.
    /// </summary>
    public enum Row :int
    {
        VerticalAlign = 0,
        [FontFaceComponent]
        FontFace = 1,
        [LengthComponent]
        FontSize = 2,
        FontWeight = 3,
        FontStyle = 4,
        TextDecoration = 5,
        [ColorComponent]
        FontColor = 6,
        [ColorComponent]
        BackgroundColor = 7,
        [LengthComponent]
        Margin = 8,
        TextAlign = 9,
        [LengthComponent]
        TopBorderWidth = 10,
        [LengthComponent]
        LeftBorderWidth = 11,
        [LengthComponent]
        VerticalBorderWidth = 12,
        [LengthComponent]
        HorizontalBorderWidth = 13,
        [ColorComponent]
        TopBorderColor = 14,
        [ColorComponent]
        LeftBorderColor = 15,
        [ColorComponent]
        VerticalBorderColor = 16,
        [ColorComponent]
        HorizontalBorderColor = 17,
        TopBorderStyle = 18,
        LeftBorderStyle = 19,
        VerticalBorderStyle = 20,
        HorizontalBorderStyle = 21
    }
    /// <summary>
    /// No base type is declared, which for an enum means int. The layout matches ParentColumn
    /// exactly, as do SubtotalRow, SummaryColumn and SummaryRow.
    /// </summary>
    public enum SubtotalColumn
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
    public enum SubtotalRow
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
    public enum SummaryColumn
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
    public enum SummaryRow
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
