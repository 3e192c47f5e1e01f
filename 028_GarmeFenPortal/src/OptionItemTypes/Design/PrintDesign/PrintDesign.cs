/*
 * Declares empty internal classes; LeftAlign, CenterAlign and RightAlign are types separate from
 * the same-named classes in Formatting.
 */
namespace GarmeFen.Portal.OptionItemTypes.Design.PrintDesign;

internal class LeftAlign;

internal class CenterAlign;

internal class RightAlign;

internal class TopAlign;

internal class VerticalCenterAlign;

internal class BottomAlign;

internal class DefaultCellWidth;

internal class DefaultCellHeight;

internal class InsertPageBreak;

internal class RemovePageBreak;

internal class ResetPageBreaks;

internal class ClosePageBreakPreview;
