/*
 * Contract for holding one full cell set snapshot and snapshots for pages identified by a paging
 * rectangle. It also keeps a collection of known levels that can be cleared on its own.
 * ExecuteOnAll applies one action to each stored snapshot.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.CubeModel;
using Pelvazo.Olap.Query;

namespace GarmeFen.Presentation.CellSets.Snapshots;

/// <summary>
/// Stores the grid snapshot in response to executing page methods.
/// </summary>
public interface ISnapshotRepository
{
    void ExecuteOnAll(Action<CellSetSnapshot> action);
    [NotNull]
    CellSetSnapshot FullSnapshot { get; }
    /// <summary>
    /// Marked NotNull, so callers need not null-check the page snapshot it returns.
    /// </summary>
    [NotNull]
    CellSetSnapshot GetSnapshotForPage(IPagingRectangle page);

    IEnumerable<IReadOnlyCollection<IPelvazoLevel>> KnownLevels { get; }
    
    void ClearKnownLevels();
    void UpdateFullSnapshot(CellSetSnapshot snapshot);
    void UpdateCurrentPageSnapshot(CellSetSnapshot snapshot, IPagingRectangle page);
}
