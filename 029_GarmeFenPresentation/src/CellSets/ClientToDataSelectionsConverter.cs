/*
 * Resolves client hash selections to nodes and cells of a cell set snapshot, and packs them with
 * the client's mode into a DataSelections. The snapshot is either a fixed instance or taken from a
 * provider on every lookup, so one Convert call asks the provider three times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Presentation.CellSets;

public class ClientToDataSelectionsConverter : IClientToDataSelectionsConverter {
	private readonly Func<ICellSetSnapshot> _getSnapshot;

	public ClientToDataSelectionsConverter(ICellSetSnapshotProvider snapshotProvider) {
		if (snapshotProvider == null) throw new ArgumentNullException(nameof(snapshotProvider));

		// Stores the method group, so the snapshot is fetched at each lookup and not at
		// construction.
		_getSnapshot = snapshotProvider.GetSnapshot;
	}

	public ClientToDataSelectionsConverter(ICellSetSnapshot snapshot) {
		if (snapshot == null) throw new ArgumentNullException(nameof(snapshot));

		_getSnapshot = () => snapshot;
	}

	public IDataSelections Convert(ClientSelections clientSelections) =>
		new DataSelections(clientSelections.Mode,
			FindNodes(clientSelections.NodeHashes),
			FindNodes(clientSelections.HeaderHashes),
			FindCells(clientSelections.Cells)
		);

	private IEnumerable<NodeSelection> FindNodes(IEnumerable<string> hashes) {
		var snapshot = _getSnapshot();

		// A null snapshot gives an empty selection instead of an exception.
		if (snapshot == null) return Enumerable.Empty<NodeSelection>();

		// Parsed hashes that match no node are removed by NotNull. ToList builds the list while
		// this snapshot is still in hand.
		return hashes
			.Select(NodeAddressHash.Parse)
			.Select(snapshot.FindNode)
			.NotNull()
			.ToList();
	}

	private IEnumerable<CellSelection> FindCells(IEnumerable<NewClientCell> cells) {
		var snapshot = _getSnapshot();

		if (snapshot == null) return Enumerable.Empty<CellSelection>();

		// Each cell is looked up by its two node hashes in the order the client sent them.
		return cells.Select(cell => snapshot.FindCell(NodeAddressHash.Parse(cell.NodeHash1), NodeAddressHash.Parse(cell.NodeHash2))).NotNull().ToList();
	}
}
