namespace GarmeFen.Portal.OptionItemTypes.ContextMenu;

/// <summary>
/// Drill up, down and through as offered in a cell set's context menu (CellSetContextOptionProvider); the client
/// raises them for the selection it was opened on (CellSetViewOptionProvider's contextDrillUpDown and
/// onContextCreateDrillthrough).
/// </summary>
internal class ContextDrillUp;

internal class ContextDrillDown;

internal class ContextDrillThrough;
