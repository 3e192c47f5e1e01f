/*
 * Gathers what one cell set's view reads and changes: the resource with its theme and overrides,
 * three snapshot caches with a repository and page manager, the user's rights flags, the
 * selections, and the print design. Snapshots come from three getters: the current one, an
 * existing one, or an existing one in a cache the caller names. Evaluators come from a factory,
 * and pagination runs through an updater built from a measurer and a title height.
 */
using GarmeFen.Core;
using GarmeFen.Presentation.CellSets.Snapshots;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Presentation.CellSets;

/// <summary>
/// A cell set's per-request view state: its resource, snapshot caches, paging, selections and the
/// current user's rights on it (the portal's CellSetViewState; ChartViewState decorates it).
/// </summary>
public interface ICellSetViewState : ICellSetAppearance, ICellSetSnapshotProvider
{
    CellSetResource ResourceInstance { get; }
    ThemeStack ThemeOverrides { get; }
    Theme ResourceTheme { get; }

    ISnapshotCache PagingSnapshotCache { get; }
    ISnapshotCache FullSnapshotCache { get; }
    ISnapshotCache PivotTableSnapshotCache { get; }
    IEnumerable<ISnapshotCache> FormattableSnapshotCaches { get; }
    ISnapshotRepository SnapshotRepository { get; }
    ICellSetPageManager PageManager { get; }

    bool IsChartVisible { get; }
    bool CanEdit { get; }
    bool CanDistribute { get; }
    bool IsValidCellSet { get; }
    bool IsInPrintDesignMode { get; set; }
    bool ShowHiddenMembers { get; set; }

    IDataSelections ContextSelections { get; set; }
    IDataSelections Selections { get; set; }
    /// <summary>
    /// Selections can be set directly as IDataSelections through the setters above, or from the
    /// client's ClientSelections form through these two methods.
    /// </summary>
    void UpdateSelections(ClientSelections clientSelections);
    void UpdateContextSelections(ClientSelections clientSelections);
    IEnumerable<INodeAddress> SelectedColumnNodes { get; }
    IEnumerable<INodeAddress> SelectedRowNodes { get; }
    IEnumerable<IPelvazoTuple> SelectedCells { get; }

    CellSetSnapshot GetCurrentSnapshot();
    CellSetSnapshot GetExistingSnapshot();
    /// <summary>
    /// Because the caller passes the cache, this can read from any ISnapshotCache, not just one the
    /// implementation picks.
    /// </summary>
    CellSetSnapshot GetExistingSnapshotFromCache(ISnapshotCache cache);
    ICellSetEvaluatorFactory CellSetEvaluatorFactory { get; set; }
    ICellSetEvaluator CreateEvaluator(ICellSetEvaluatorFactory cellSetEvaluatorFactory);

    CellSetPrintDesign PrintDesign { get; }
    IPaginationUpdater GetPaginationUpdater(IPivotTableMeasurer measurer, Pixels titleHeight);
}
