/*
 * Declares internal classes with no members; their only content is their type identity. Several of
 * their names also appear in other namespaces here, and those same-named classes are different
 * types.
 */
namespace GarmeFen.Portal.OptionItemTypes.Formatting;

internal class FontFace;

internal class FontSize;

internal class Bold;

internal class Italic;

internal class Underline;

internal class LineThrough;

internal class OverLine;

/// <summary>
/// This is a separate type from Cell.BackgroundColor, so a file that imports both namespaces must
/// qualify it.
/// </summary>
internal class BackgroundColor;

internal class FontColor;

internal class ClearFormatting;

internal class Borders;

internal class TopBorderWidth;

internal class TopBorderColor;

internal class TopBorderColorMenuItem;

internal class TopBorderStyle;

internal class LeftBorderWidth;

internal class LeftBorderColor;

internal class LeftBorderColorMenuItem;

internal class LeftBorderStyle;

internal class VerticalBorders;

internal class RightBorderWidth;

internal class RightBorderColor;

internal class RightBorderColorMenuItem;

internal class RightBorderStyle;

internal class BottomBorders;

internal class BottomBorderWidth;

internal class BottomBorderColor;

internal class BottomBorderColorMenuItem;

internal class BottomBorderStyle;

internal class TableBorders;

internal class TableBorderWidth;

internal class TableBorderColor;

internal class TableBorderColorMenuItem;

internal class TableBorderStyle;

internal class Margin;

/// <summary>
/// LeftAlign, CenterAlign and RightAlign repeat names from Design.PrintDesign, and mixing the two
/// imports makes the simple names ambiguous.
/// </summary>
internal class LeftAlign;

internal class CenterAlign;

internal class RightAlign;
