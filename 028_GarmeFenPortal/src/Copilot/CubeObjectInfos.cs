/*
 * Immutable records that describe cube metadata: dimensions, hierarchies, levels, named sets and
 * calculated members. Each record carries a Link and a Caption. Every property is required, so an
 * object initializer must set all of them.
 */
using System;
using System.Collections.Concurrent;
using Pelvazo.DependencyInjection;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Copilot;

public record DimensionInfo
{
	public required String Link { get; init; }
	public required String UniqueName { get; init; }
	public required String Caption { get; init; }
}

public record HierarchyInfo
{
	public required String Link { get; init; }
	public required String UniqueName { get; init; }
	public required String Caption { get; init; }
	/// <summary>
	/// Record equality compares these arrays by reference, so two hierarchies with equal contents
	/// but separate arrays are unequal.
	/// </summary>
	public required NamedSetInfo[] NamedSets { get; init; }
	public required CalculatedMemberInfo[] CalculatedMembers { get; init; }
}

public record NamedSetInfo
{
	public required String Link { get; init; }
	/// <summary>
	/// Named sets are identified by a Guid rather than a UniqueName string.
	/// </summary>
	public required Guid ResourceId { get; init; }
	public required String Caption { get; init; }
	public required String DisplayFolder { get; init; }
}

public record CalculatedMemberInfo
{
	public required String Link { get; init; }
	public required Guid ResourceId { get; init; }
	public required String Caption { get; init; }
	public required String DisplayFolder { get; init; }
}

public record LevelInfo
{
	public required String Link { get; init; }
	public required String UniqueName { get; init; }
	public required String Caption { get; init; }
}
