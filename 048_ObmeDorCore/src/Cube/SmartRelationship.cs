/*
 * Models two record kinds linking a cube dimension to fact data: a direct join, and a join routed
 * through an intermediate dimension. Match dispatches on the concrete record type.
 */
using System;
using System.Collections.Generic;

using OneOf;

using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Cube;

/// <summary>
/// Each Mappings tuple pairs a dimension column with the fact column it joins on.
/// </summary>
public record SmartRegularRelationship
(
    CubeDimensionId CubeDimensionId,
    CubeDimensionName CubeDimensionName,
    CLocalizedString Caption,
    CLocalizedString Description,
    IReadOnlyList<(CColumn dimension, CColumn fact)> Mappings,
    IPipeline DimensionPipeline
) : ISmartRelationship;

/// <summary>
/// IntermediateMappings join the intermediate dimension to facts, and DimensionMappings join the
/// referenced dimension to the intermediate one.
/// </summary>
public record SmartReferenceRelationship
(
    CubeDimensionId CubeDimensionId,
    CubeDimensionName CubeDimensionName,
    CLocalizedString Caption,
    CLocalizedString Description,
    CubeDimensionId IntermediateCubeDimension,
    IReadOnlyList<(CColumn dimension, CColumn fact)> IntermediateMappings,
    IPipeline IntermediateDimensionPipeline,
    CubeDimensionId ReferencedCubeDimension,
    IReadOnlyList<(CColumn dimension, CColumn intermediate)> DimensionMappings,
    IPipeline ReferencedDimensionPipeline
) : ISmartRelationship;

public static class SmartRelationshipExtensions
{
	/// <summary>
	/// Any other ISmartRelationship implementation throws ArgumentOutOfRangeException, so each new
	/// relationship kind needs its own branch here.
	/// </summary>
	[Pure]
	public static T Match<T>(this ISmartRelationship relationship, [InstantHandle] Func<SmartRegularRelationship, T> regular, [InstantHandle] Func<SmartReferenceRelationship, T> reference)
		=> relationship switch
		{
			SmartRegularRelationship simple => regular(simple),
			SmartReferenceRelationship referenced => reference(referenced),
			_                                      => throw new ArgumentOutOfRangeException(nameof(relationship)),
		};
}
