/*
 * Serialized form of a named set: its set query parts, optional parent hierarchy, display folder
 * and review flag.
 */
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Resources.CellSets.SerializationModel;

namespace GarmeFen.Resources.Olap.SerializationModel;

public record NamedSet : OlapResource
{
    /// <summary>
    /// Defaults to an empty array, so the property is never null when no sets are given.
    /// </summary>
    public QueryPart[] Sets { get; init; } = [];
    public QueryPart? ParentHierarchy { get; init; }
    public string? DisplayFolder { get; init; }
    public bool MarkForReview { get; init; }
}
