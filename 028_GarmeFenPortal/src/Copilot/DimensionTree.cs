using System;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// A cube's structure as the copilot is shown it: measure groups (with their measures and calculated members), the
/// calculated members attached to no measure group, and dimensions (with hierarchies, levels, named sets and calculated
/// members). Each node carries the cube:// link the assistant writes to point at it. Built by
/// <see cref="DimensionTreeBuilder"/>, printed by <see cref="DimensionTreePrinter"/>.
/// </summary>
public class DimensionTree
{
    public required MeasureGroupNode[] MeasureGroups { get; init; }
    public required CalculatedMemberNode[] UnattachedCalculatedMembers { get; init; }
    public required DimensionNode[] Dimensions { get; init; }
}

public record MeasureGroupNode
{
    public required string Link { get; init; }
    public required string UniqueName { get; init; }
    public required string Name { get; init; }
    public string Description { get; init; } = string.Empty;
    /// <summary>Unique names of the dimensions the measure group relates to.</summary>
    public required string[] RelatedDimensions { get; init; }
    public required MeasureNode[] Measures { get; init; }
    public required CalculatedMemberNode[] CalculatedMembers { get; init; }
}

public record MeasureNode
{
    public required string Link { get; init; }
    public string? MeasureGroup { get; init; }
    public required string UniqueName { get; init; }
    public required string Name { get; init; }
}

public record DimensionNode
{
    public required string Link { get; init; }
    public required string UniqueName { get; init; }
    public string? Description { get; init; }
    public required string Name { get; init; }
    public required HierarchyNode[] Hierarchies { get; init; }
    /// <summary>The canonical dimension's name when the dimension is role-played, else null.</summary>
    public string? RolePlayGroupKey { get; init; }
    public bool IsCanonicalRolePlay { get; init; }
}

public record HierarchyNode
{
    public required string Link { get; init; }
    public required string UniqueName { get; init; }
    public required string Name { get; init; }
    public bool IsAttributeHierarchy { get; init; }
    public required LevelNode[] Levels { get; init; }
    public required NamedSetNode[] NamedSets { get; init; }
    public required CalculatedMemberNode[] CalculatedMembers { get; init; }
}

public record LevelNode
{
    public required string Link { get; init; }
    public int Ordinal { get; init; }
    public required string UniqueName { get; init; }
    public required string Name { get; init; }
}

/// <summary>
/// A named set of the cube, or a saved named-set resource (<see cref="ResourceId"/> set, source Server).
/// </summary>
public record NamedSetNode
{
    public required string Link { get; init; }
    public Guid? ResourceId { get; init; }
    public required string UniqueName { get; init; }
    public required string Name { get; init; }
    public ObjectSource Source { get; init; }
    public string? DisplayFolder { get; init; }
}

/// <summary>
/// A saved calculated-member resource.
/// </summary>
public record CalculatedMemberNode
{
    public required string Link { get; init; }
    public Guid ResourceId { get; init; }
    public required string Name { get; init; }
    public string DisplayFolder { get; init; } = string.Empty;
}

/// <summary>
/// One entry of the printer's legend: a symbol and the kind of node it marks.
/// </summary>
public record DimensionTreeSymbol
{
    public required string Symbol { get; init; }
    public required string NodeType { get; init; }
}
