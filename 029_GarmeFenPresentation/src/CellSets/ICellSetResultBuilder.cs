/*
 * Builds client results from cell set data: a full result from a snapshot and options, a slicer
 * expansion from a hierarchy's tuples, and slicer data for a resource. Both the full result and
 * the slicer data carry the caller's request id.
 */
using System.Collections.Generic;
using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;

namespace GarmeFen.Presentation.CellSets;

public interface ICellSetResultBuilder
{
    CellSetResult Build(CellSetSnapshot snapshot, CellSetResultOptions options, string requestId);

    SlicerExpandResult ExpandResult(CellSetResource resource, string hierarchy, IReadOnlyCollection<PelvazoTuple> result);

    SlicerDataResult BuildSlicerData(CellSetResource resource, string requestId, bool forDesign);
}
