/*
 * Enforces an export cell limit on either a cell set resource or a snapshot.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Helpers.ExportCellLimits;

public interface IExportFileCellLimiter
{
    void EnsureBelowCellLimit(CellSetResource resource);
    void EnsureBelowCellLimit(ICellSetSnapshot snapshot);
}
