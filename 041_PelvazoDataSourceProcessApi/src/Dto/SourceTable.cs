/*
 * Catalog entry for a source table: id, description, label, module, nullable row count,
 * default-selection, hidden and custom flags, and the ids of related tables.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class SourceTable
    {
        public TableId TableId { get; set; }
        public string Description { get; set; }
        public string Label { get; set; }
        public string Module { get; set; }
        public int? RowCount { get; set; }
        public bool SelectByDefault { get; set; }
        public bool IsHidden { get; set; }
        public bool IsCustom { get; set; }
        public TableId[] RelatedTables { get; set; }
    }

    /// <summary>
    /// Lighter form that keeps only the id, description and label.
    /// </summary>
    public class SourceTableDescription
    {
        public TableId TableId { get; set; }
        public string Description { get; set; }
        public string Label { get; set; }
    }
}
