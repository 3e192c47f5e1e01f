/*
 * Names the style properties that can be set, mostly matching CSS property names. Values count up
 * from zero in declaration order, so a stored number keeps its meaning only while that order is
 * kept.
 */
namespace GarmeFen.Resources
{
    public enum StyleProperty
    {
        FontFamily,
        FontSize,
        FontWeight,
        FontStyle,
        ForeColor,
        BackgroundColor,
        Width,
        Height,
        PaddingLeft,
        TextDecoration,
        /// <summary>
        /// Border widths, colors and styles each run right, bottom, left, top, which is not the
        /// top, right, bottom, left order of CSS shorthand.
        /// </summary>
        BorderRightWidth,
        BorderBottomWidth,
        BorderLeftWidth,
        BorderTopWidth,
        BorderRightColor,
        BorderBottomColor,
        BorderLeftColor,
        BorderTopColor,
        BorderRightStyle,
        BorderBottomStyle,
        BorderLeftStyle,
        BorderTopStyle,
        Margin,
        Alignment,
        Overflow,
        Display,
        MaxWidth,
        MaxHeight,
        LineHeight,
        TextIndent,
        Indents,
    }
}
