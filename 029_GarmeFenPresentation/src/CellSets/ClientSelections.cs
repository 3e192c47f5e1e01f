/*
 * Holds a client's selection as hashes: node hashes, header hashes, and cells given as pairs of
 * node hashes, with a selection mode. It turns these into data selections against a snapshot.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.CellSets;

[UsedInTypeScript]
public class NewClientCell {
	public NewClientCell(string nodeHash1, string nodeHash2) {
		NodeHash1 = nodeHash1;
		NodeHash2 = nodeHash2;
	}
	/// <summary>
	/// Parameterless constructor for XML serialization leaves both hashes null.
	/// </summary>
	[ForXmlSerializationOnly]
	public NewClientCell() {
	}

	public string NodeHash1 { get; set; }
	public string NodeHash2 { get; set; }
}

[UsedInTypeScript]
public class ClientSelections {
	public List<string> NodeHashes { get; set; } = new();
	public List<string> HeaderHashes { get; set; } = new();
	public List<NewClientCell> Cells { get; set; } = new();
	public NewSelectionMode Mode { get; set; }

	/// <summary>
	/// Each call builds a new converter bound to this snapshot. Hashes with no match in it are left
	/// out of the result.
	/// </summary>
	public IDataSelections ToDataSelections(ICellSetSnapshot snapshot) =>
		new ClientToDataSelectionsConverter(snapshot).Convert(this);
}
