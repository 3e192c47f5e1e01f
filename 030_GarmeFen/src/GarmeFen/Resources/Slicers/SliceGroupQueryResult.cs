using System;
using System.Collections.Generic;
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.Slicers;

/// <summary>
/// A reusable container for the query result from aliases
/// </summary>
/// <param name="BaseSlices">The base slices created by the base filter</param>
/// <param name="BaseSliceLimitExceeded">Whether the base slice query limit was exceeded.</param>
/// <param name="ExtraSlices">One or more slices retrieved by a filter with consequences</param>
public record SliceGroupQueryResult(
	IReadOnlyCollection<PelvazoTuple> BaseSlices,
	bool BaseSliceLimitExceeded,
	IReadOnlyCollection<IReadOnlyCollection<PelvazoTuple>> ExtraSlices)
{
	/// <summary>
	/// A singleton empty instance of this record
	/// </summary>
	public static readonly SliceGroupQueryResult Empty = new(
		Array.Empty<PelvazoTuple>(),
		BaseSliceLimitExceeded: false,
		Array.Empty<IReadOnlyCollection<PelvazoTuple>>());
}
