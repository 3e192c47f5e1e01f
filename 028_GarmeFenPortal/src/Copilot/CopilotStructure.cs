#nullable enable
namespace GarmeFen.Portal.Copilot;

using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Top-level structure describing an OLAP cube.
/// </summary>
public record OlapStructure
{
    /// <summary>Link of the cube this structure describes.</summary>
    public required string Link { get; init; }

    /// <summary>Display name of the cube.</summary>
    public required string Caption { get; init; }

    /// <summary>Description of the cube.</summary>
    public required string Description { get; init; }

    /// <summary>All measure groups in this cube.</summary>
    public required MeasureGroupInfo[] MeasureGroups { get; init; }

    /// <summary>All dimensions that belong to this cube.</summary>
    public required DimensionInfo[] Dimensions { get; init; }
}

/// <summary>
/// Describes a single measure group inside the cube.
/// </summary>
public record MeasureGroupInfo
{
    /// <summary>Link identifying this measure group.</summary>
    public required string Link { get; init; }

    /// <summary>MDX unique name of the measure group.</summary>
    public required string UniqueName { get; init; }

    /// <summary>Display name of the measure group.</summary>
    public required string Caption { get; init; }

    /// <summary>
    /// MDX unique names of the dimensions related to this measure group.
    /// Resolve each against the top-level Dimensions array for full details.
    /// </summary>
    public required string[] RelatedDimensions { get; init; }
}

/// <summary>
/// Metadata for a single measure belonging to a measure group.
/// </summary>
public record MeasureInfo
{
    /// <summary>Link identifying this measure.</summary>
    public required string Link { get; init; }

    /// <summary>MDX unique name of the parent measure group.</summary>
    public required string MeasureGroup { get; init; }

    /// <summary>MDX unique name of the measure.</summary>
    public required string UniqueName { get; init; }

    /// <summary>Display name of the measure.</summary>
    public required string Caption { get; init; }
}
