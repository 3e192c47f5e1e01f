/*
 * Presents one source table for the schema view, adding module, description, row count and flags
 * to the captioned reference. A null module or description becomes an empty string. Related tables
 * are kept only if their ids are in the shared set of available ids; they are then deduplicated
 * and returned as encoded ids.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.DataSource {
  [UsedInTypeScript]
  public class SourceTableViewModel : CaptionedSourceTableReferenceViewModel {
    private readonly ISourceTable _sourceTable;
    private readonly ISet<VirtualTableId> _availableTableIds;

    public SourceTableViewModel(ISourceTable sourceTable, ISet<VirtualTableId> availableTableIds) : base(sourceTable) {
      _availableTableIds = availableTableIds;
      _sourceTable = sourceTable;
    }

    public string? Module => _sourceTable.Module ?? string.Empty;

    public string? Description => _sourceTable.Description ?? string.Empty;

    public IEnumerable<string> RelatedTableIds => _sourceTable.RelatedTables.Where(_availableTableIds.Contains)
      .Distinct()
      .Select(id => id.EncodedId);

    public int? RowsCount => _sourceTable.RowCount;

    public bool SelectByDefault => _sourceTable.SelectByDefault;

    public bool IsCustom => _sourceTable.IsCustom;
  }
}
