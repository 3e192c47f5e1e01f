/*
 * Describes one source table with an optional id, an optional row count, display flags and text,
 * and related table ids. RowCount is nullable, so an unknown count stays distinct from zero, and
 * RelatedTableIds starts as an empty list.
 */
namespace ObmeDor.SerializationModel;

public class SSourceTable
{
    public STableId? TableId { get; set; }

    public int? RowCount { get; set; }

    public bool SelectByDefault { get; set; }

    public string? Label { get; set; }

    public string? Description { get; set; }

    public string? Module { get; set; }

    public bool IsHidden { get; set; }

    public bool IsCustom { get; set; }

    public IList<STableId> RelatedTableIds { get; set; } = new List<STableId>();
}
