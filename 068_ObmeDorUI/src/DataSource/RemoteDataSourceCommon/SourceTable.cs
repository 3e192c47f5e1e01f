/*
 * Immutable description of one source table: its VirtualTableId, an optional row count and labels,
 * plus flags for default selection, hidden and custom tables. Every value is set once in the
 * constructor and exposed through read-only properties. RowCount is nullable, so a table may come
 * without a count.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon
{
    public class SourceTable : ISourceTable
    {
        public SourceTable(VirtualTableId tableId, int? rowCount, bool selectByDefault, string label, string description, 
            string module, bool isHidden, bool isCustom)
        {
            TableId = tableId;
            RowCount = rowCount;
            SelectByDefault = selectByDefault;
            Label = label;
            Description = description;
            Module = module;
            IsHidden = isHidden;
            IsCustom = isCustom;
        }

        public VirtualTableId TableId { get; }

        public int? RowCount { get; }

        public bool SelectByDefault { get; }

        public string Label { get;  }

        public string Description { get;  }

        public string Module { get; }

        public bool IsHidden { get; }

        public bool IsCustom { get; }
    }
}
