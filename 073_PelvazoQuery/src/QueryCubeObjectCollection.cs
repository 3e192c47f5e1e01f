using System.Collections.Generic;

namespace Pelvazo.Query;

/// <summary>Contains the cube measure group, measures, dimensions, hierarchies and member properties referenced by a query part
/// container or query part</summary>
/// <param name="MeasureGroups">cube measure groups referenced by the query part container or query part</param>
/// <param name="Measures">cube measures referenced by the query part container or query part</param>
/// <param name="Dimensions">cube dimensions referenced by the query part container or query part</param>
/// <param name="Hierarchies">cube hierarchies referenced by the query part container or query part</param>
/// <param name="MemberProperties">cube member properties referenced by the query part container or query part</param>
public record QueryCubeObjectCollection(
    IReadOnlyCollection<MeasureGroupIdentifier> MeasureGroups,
    IReadOnlyCollection<MeasureIdentifier> Measures,
    IReadOnlyCollection<DimensionIdentifier> Dimensions,
    IReadOnlyCollection<AttributeIdentifier> Hierarchies,
    IReadOnlyCollection<AttributeIdentifier> MemberProperties
);

public record MeasureGroupIdentifier(CubeObjectName MeasureGroupName);
public record MeasureIdentifier(CubeObjectName MeasureName);
public record DimensionIdentifier(CubeObjectName DimensionName);
/// <summary>
/// An attribute is also a dimension identifier, so hierarchies and member properties can be handled
/// as the dimension they belong to; record equality still compares both names.
/// </summary>
public record AttributeIdentifier(CubeObjectName DimensionName, CubeObjectName AttributeName) : DimensionIdentifier(DimensionName);

/// <summary>
/// Comparison follows the case-insensitive base type, so names differing only in letter case count
/// as the same cube object.
/// </summary>
public class CubeObjectName : Pelvazo.Primitives.CaseInsensitiveTypedString
{
    public CubeObjectName(string value) : base(value)
    {
    }

    /// <summary>
    /// Lets plain strings be passed where a cube object name is expected.
    /// </summary>
    public static implicit operator CubeObjectName(string value) => new(value);
}
