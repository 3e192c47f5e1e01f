/*
 * Declares memberless internal classes used only as types; BackgroundColor and RenameCell here are
 * different types from the same-named classes in Formatting and PivotTableContextMenu.
 */
namespace GarmeFen.Portal.OptionItemTypes.Cell;

internal class ClearCellContents;

internal class RenameCell;

internal class CenterHorizontally;

internal class CenterVertically;

internal class ChangeCellColorScheme;

internal class ColorPalette;

internal class BackgroundColor;

internal class ForegroundColor;

internal class ImageDisplay;

internal class ShowSlicersInline;

internal class BackgroundTransparency;

internal class OpenLinkedResource;

internal class RemoveLinkedResource;
