/*
 * Serialized form of a calculated member, built on OlapResource. Its arrays default to empty,
 * CalculationOrder to "None" and NumberFormat to a new instance, so an unset record holds no null
 * in those properties.
 */
using GarmeFen.Resources.CellSets.SerializationModel;

namespace GarmeFen.Resources.Olap.SerializationModel;

public record CalculatedMember : OlapResource
{
    public QueryPart[] Formula { get; init; } = [];
    public QueryPart? ParentSetComponent { get; init; }
    public string? ParentMeasureGroup { get; set; }
    public QueryPart[] DrillthroughOverrideSet { get; init; } = [];
    public QueryPart? Caption { get; init; }
    public NumberFormat NumberFormat { get; init; } = new();
    public string CalculationOrder { get; init; } = "None";
    public string? DisplayFolder { get; init; }
    public bool MarkForReview { get; init; }
}
