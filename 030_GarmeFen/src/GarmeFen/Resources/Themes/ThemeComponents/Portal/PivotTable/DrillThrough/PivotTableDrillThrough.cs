/*
 * Numbers the theme settings of the drill-through table's base cells, formatting, header and
 * items, and each setting is identified by its integer within one enum. Style, weight, alignment
 * and decoration entries carry no component attribute, and most other entries carry
 * ColorComponent, LengthComponent or FontFaceComponent.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough
{
    /// <summary>
    /// Numbers belong to one enum only. BackgroundColor is 0 here but 7 in Header, so a value means
    /// nothing apart from its enum type.
    /// </summary>
    public enum Base :int
    {
        [ColorComponent]
        BackgroundColor = 0,
        [FontFaceComponent]
        FontFace = 1,
        [LengthComponent]
        FontSize = 2,
        [ColorComponent]
        FontColor = 3,
        FontWeight = 4,
        FontStyle = 5,
        [LengthComponent]
        Margin = 6,
        TextDecoration = 7,
        TextAlign = 8,
        [LengthComponent]
        TopBorderWidth = 9,
        [LengthComponent]
        LeftBorderWidth = 10,
        [LengthComponent]
        VerticalBorderWidth = 11,
        [LengthComponent]
        HorizontalBorderWidth = 12,
        [ColorComponent]
        TopBorderColor = 13,
        [ColorComponent]
        LeftBorderColor = 14,
        [ColorComponent]
        VerticalBorderColor = 15,
        [ColorComponent]
        HorizontalBorderColor = 16,
        TopBorderStyle = 17,
        LeftBorderStyle = 18,
        VerticalBorderStyle = 19,
        /// <summary>
        /// HorizontalBorderStyle is the last fixed value. The unnumbered entries after it count on
        /// from 20, so BorderColor is 21, Padding is 29 and mWth is 33, and an entry inserted among
        /// them would shift every later value by one.
        /// </summary>
        HorizontalBorderStyle = 20,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [ColorComponent] BorderColor,
        [ColorComponent] BorderColorMajorMaster,
        [ColorComponent] BorderColorMaster,
        [LengthComponent] BorderWid2,
        [LengthComponent] BorderWid3,
        [LengthComponent] BorderWid4,
        [LengthComponent] BorderWth,
        [ColorComponent] MajorBorderColor,
        [LengthComponent] Padding,
        mWid2,
        mWid3,
        mWid4,
        mWth
    }
    /// <summary>
    /// Background, Size and TextDecoration come after TableBorderWidth = 2, so they take 3, 4 and
    /// 5.
    /// </summary>
    public enum Formatting :int
    {
        TableBorderStyle = 0,
        [ColorComponent]
        TableBorderColor = 1,
        [LengthComponent]
        TableBorderWidth = 2,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [ColorComponent] Background,
        [LengthComponent] Size,
        TextDecoration
    }
    /// <summary>
    /// Entries 0 to 21 match the pivot header's Column and Row enums in name, number and attribute.
    /// The appended BorderColor, BorderStyle and BorderWidth become 22, 23 and 24.
    /// </summary>
    public enum Header :int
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
        HorizontalBorderStyle = 21,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [ColorComponent] BorderColor,
        BorderStyle,
        [LengthComponent] BorderWidth
    }
    /// <summary>
    /// No base type is declared, which for an enum means int. Selected takes 2.
    /// </summary>
    public enum Items
    {
        [ColorComponent]
        BackgroundColor = 0,
        [ColorComponent]
        AlternateRowBackgroundColor = 1,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [ColorComponent] Selected
    }
}
