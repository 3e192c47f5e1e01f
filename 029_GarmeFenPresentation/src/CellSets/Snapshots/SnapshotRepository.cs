/*
 * Keeps one snapshot of the whole cell set, one of the last requested page, and known levels for
 * each of two axes. Every snapshot update rebuilds the known levels from that snapshot, so they
 * reflect whichever update ran last.
 */
using Pelvazo.Collections;
using GarmeFen.Resources.CellSets;
using Pelvazo.Olap.Query;

namespace GarmeFen.Presentation.CellSets.Snapshots;

public class SnapshotRepository : ISnapshotRepository
{
    /// <summary>
    /// Index 0 and 1 are the axes, so treeLevelSets passed in must yield at most two sets.
    /// </summary>
    private readonly List<HashSet<IPelvazoLevel>> _knownLevels = [[], []];

    private CellSetSnapshot? _currentPageSnapshot;
    private IPagingRectangle? _currentPage;

    public CellSetSnapshot? FullSnapshot { get; private set; }

    public IEnumerable<IReadOnlyCollection<IPelvazoLevel>> KnownLevels => _knownLevels;

    public void ClearKnownLevels()
    {
        _knownLevels.ForEach(x => x.Clear());
    }

    public void UpdateFullSnapshot(CellSetSnapshot? snapshot)
    {
        FullSnapshot = snapshot;
        UpdateKnownLevels(snapshot);
    }

    private void UpdateKnownLevels(CellSetSnapshot? snapshot)
    {
        ClearKnownLevels();

        if (snapshot is not null)
            UpdateKnownLevels(snapshot.BuildTreeLevelSets());
    }

    public void UpdateKnownLevels(IEnumerable<HashSet<IPelvazoLevel>> treeLevelSets)
    {
        // Adds without clearing first, so calling this directly merges with the levels already
        // known.
        treeLevelSets.ForEach((levels, axis) => _knownLevels[axis].AddRange(levels));
    }

    public void UpdateCurrentPageSnapshot(CellSetSnapshot? snapshot, IPagingRectangle page)
    {
        _ = page ?? throw new ArgumentNullException(nameof(page));

        // Runs before _currentPage is replaced, because it compares the new page with the old one.
        OverrideNewSnapShotFullCellSetSize(snapshot, page);

        _currentPage = page;
        _currentPageSnapshot = snapshot;

        UpdateKnownLevels(_currentPageSnapshot);
    }

    private void OverrideNewSnapShotFullCellSetSize(CellSetSnapshot? snapshot, IPagingRectangle page)
    {
        // Only a move to a different page copies the previous total size; a first snapshot or a
        // same-page refresh keeps its own.
        if (snapshot is not null && _currentPageSnapshot is not null && !page.Equals(_currentPage))
            snapshot.OverrideFullCellSetSize(_currentPageSnapshot.FullPageableSize);
    }

    public CellSetSnapshot? GetSnapshotForPage(IPagingRectangle page)
    {
        _ = page ?? throw new ArgumentNullException(nameof(page));

        if (!page.Equals(_currentPage))
            return null;

        return _currentPageSnapshot;
    }

    public void ExecuteOnAll(Action<CellSetSnapshot?> action)
    {
        if (_currentPageSnapshot is not null)
            action(_currentPageSnapshot);

        if (FullSnapshot is not null)
            action(FullSnapshot);
    }
}
