namespace GarmeFen.Portal.OptionItemTypes.DesignPlaceholderContextMenu;

// Marker names of a query placeholder tab's context menu items.

internal class Dereference;

internal class DragCopy;

internal class ExtractCalculatedMember;

internal class ExtractNamedSet;

internal class FindInDimensionTree;

internal class Folder;

internal class InlineResourceDisplayType;

internal class Open;

internal class Remove;

internal class SlicerType;

internal class Template;

internal class Unwrap;
