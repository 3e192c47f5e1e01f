/*
 * Describes one source table by a fixed VirtualTableId, plus settable details such as row count,
 * label, description, module and visibility flags.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.DataSource.Schema
{
    public sealed class SourceTable
    {
        public SourceTable(VirtualTableId tableId)
        {
            TableId = tableId;
        }

        public VirtualTableId TableId { get; }

        /// <summary>
        /// Null means no row count has been set.
        /// </summary>
        public int? RowCount { get; set; }

        public bool SelectByDefault { get; set; }

        public string Label { get; set; }

        public string Description { get; set; }

        public string Module { get; set; }

        public bool IsHidden { get; set; }

        public bool IsCustom { get; set; }
    }
}
