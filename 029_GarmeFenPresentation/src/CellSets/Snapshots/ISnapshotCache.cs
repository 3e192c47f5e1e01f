using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.CellSets.Snapshots;

/// <summary>
/// Stores a cell set snapshot in a viewstate key.
/// </summary>
public interface ISnapshotCache
{
    CellSetSnapshot GetSnapshot(ICellSetEvaluator evaluator);
    /// <summary>
    /// May return null, while GetSnapshot takes an evaluator and is not marked nullable.
    /// </summary>
    [CanBeNull]
    CellSetSnapshot GetExistingSnapshot();
    void UpdateSnapshot(ICellSetEvaluator evaluator);
    void ClearSnapshot();
}
