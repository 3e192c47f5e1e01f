#nullable enable
using System;
using System.ComponentModel;

namespace GarmeFen.Portal.Copilot;

// The arguments and results of CubeDefinitionCopilotTools' tools (no file held them): the shapes the tools fill in,
// which the assistant reads as JSON.

/// <summary>
/// Which cube a cube tool reads: the open analysis's connection (its view state key), or a model server and database.
/// </summary>
public record ConnectionIdentifier
{
    [Description("The view state key of the open analysis whose connection is used.")]
    public string? AnalysisViewStateKey { get; init; }

    [Description("A model server and database, when no analysis is open.")]
    public SpecificConnection? SpecificConnection { get; init; }
}

public record SpecificConnection
{
    public Guid ModelServerResourceId { get; init; }
    public required string Database { get; init; }
}

public record ServerInfo
{
    public Guid ModelServerResourceId { get; init; }
    public string? Caption { get; init; }
}

public record DatabaseInfo
{
    public required string Name { get; init; }
    public string? Caption { get; init; }
}

/// <summary>The printed dimension tree and the legend of its node symbols.</summary>
public record DimensionTreeView
{
    public required string Tree { get; init; }
    public required DimensionTreeSymbol[] Legend { get; init; }
}

/// <summary>The nodes one search term matched (at most the tool's limit; HasMore when there were more).</summary>
public record DimensionTreeNodeSearchResult
{
    public required string Node { get; init; }
    public required DimensionTreeNodeMatch[] Matches { get; init; }
    public bool HasMore { get; init; }
}

public record DimensionTreeNodeMatch
{
    public required string NodeType { get; init; }
    public required string Link { get; init; }
    public string? UniqueName { get; init; }
    public required string Name { get; init; }
    public Guid? ResourceId { get; init; }
    public string? MeasureGroup { get; init; }
    public int? Ordinal { get; init; }
    public string? DisplayFolder { get; init; }
}

public record RelatedDimensionsResult
{
    public required string MeasureGroup { get; init; }
    public required string[] RelatedDimensions { get; init; }
}

public record LevelSearchResult
{
    public required MemberInfo[] Members { get; init; }
    public bool HasMore { get; init; }
}

public record MemberInfo
{
    public required string Link { get; init; }
    public required string UniqueName { get; init; }
    public string? Caption { get; init; }
}
