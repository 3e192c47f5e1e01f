/*
 * Immutable description of one source table: its id, labels, optional row count, module, related
 * table ids, and the default-selection, hidden and custom flags. All values are set once through
 * the constructor.
 */
using System.Collections.Generic;


using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source;

public class SourceTable : ISourceTable {

	public SourceTable(VirtualTableId tableId, string description, string label, int? rowCount, bool selectByDefault, string module, IReadOnlyList<VirtualTableId> relatedTables, bool isHidden, bool isCustom) {
		TableId = tableId;
		Description = description;
		Label = label;
		RowCount = rowCount;
		SelectByDefault = selectByDefault;
		Module = module;
		// The list is stored as given, so later changes by whoever owns it show through this
		// property.
		RelatedTables = relatedTables;
		IsHidden = isHidden;
		IsCustom = isCustom;
	}

	public VirtualTableId TableId { get; }
	public string Description { get; }
	public string Label { get; }
	public int? RowCount { get; }
	public bool SelectByDefault { get; }
	public string Module { get; }
	public IReadOnlyList<VirtualTableId> RelatedTables { get; }
	public bool IsHidden { get; }
	public bool IsCustom { get; }

}
