/*
 * Read-only summary of a role: its id and name, whether it includes everyone, and the users,
 * modules, dimensions and measure groups it names.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

public interface IRoleSummary
{
	Guid Id { get; }

	string Name { get; }

	bool IncludesEveryone { get; }

	IReadOnlyList<string> Users { get; }

	IReadOnlyList<string> Modules { get; }

	IReadOnlyList<string> Dimensions { get; }

	/// <summary>
	/// Lists dimensions with dynamic permissions apart from the full Dimensions list.
	/// </summary>
	IReadOnlyList<string> DimensionsWithDynamicPermissions { get; }

	IReadOnlyList<string> MeasureGroups { get; }
}
