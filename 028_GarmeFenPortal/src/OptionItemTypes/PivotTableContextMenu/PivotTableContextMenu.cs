/*
 * Declares memberless internal classes, each with no state, so each counts only as a type.
 */
namespace GarmeFen.Portal.OptionItemTypes.PivotTableContextMenu;

internal class AddBlankNode;

internal class RemoveBlankNode;

internal class ExpandLevel;

internal class SortAscending;

internal class SortDescending;

internal class AddToSorting;

internal class ClearSorting;

internal class CollapseLevel;

internal class MemberProperties;

internal class UnhideNode;

internal class UnhideMember;

internal class HideNode;

internal class HideMember;

/// <summary>
/// A different type from Cell.RenameCell despite the same name; when both namespaces are imported,
/// the namespace must be written out.
/// </summary>
internal class RenameCell;

internal class FlipSign;

internal class ToggleSuppressExpanding;

internal class ToggleHierarchySubtotals;

internal class ExpandAllHierarchySubtotals;

internal class CollapseAllHierarchySubtotals;
