/*
 * Turns a drill-down or drill-up request on the current selections into drill actions from the
 * process manager. It then applies them to the query of the injected cell-set resource, after
 * first clearing the snapshot repository's known levels.
 */
using System.Collections.Generic;
using System.Security.AccessControl;
using Pelvazo.Analyzers;
using GarmeFen.Presentation.CellSets.Snapshots;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.CellSets.Drilling;

namespace GarmeFen.Presentation.CellSets;

public class CellSetDrill(
	[AllowGetPrivateAttribute] GarmeFen.Resources.CellSets.Drilling.IDrillProcessManager processManager,
	GarmeFen.Presentation.CellSets.Snapshots.ISnapshotRepository snapshotRepository,
	GarmeFen.Resources.CellSets.CellSetResource resource) : GarmeFen.Presentation.CellSets.ICellSetDrill
{
	private readonly IDrillProcessManager _processManager = processManager;
	private readonly ISnapshotRepository _snapshotRepository = snapshotRepository;
	private readonly CellSetResource _resource = resource;

	public void DrillDown(IDataSelections selections) => PerformDrill(_processManager.DrillDown(selections));
	public void DrillUp(IDataSelections selections) => PerformDrill(_processManager.DrillUp(selections));

	private void PerformDrill(IEnumerable<IDrillAction> drillActions)
	{
		// A full drill down looks up all children under the same
		// parent because we cannot assume subsequent levels have
		// parents associated with them.
		_snapshotRepository.ClearKnownLevels();
		// The process manager builds the action sequence before the clear runs, but the sequence
		// is only enumerated afterwards. Each action receives the same query instance, in the
		// order yielded. An empty sequence leaves the query alone, but the known levels are still
		// cleared.
		foreach (var drillAction in drillActions)
			drillAction.Apply(_resource.Query);
	}
}
