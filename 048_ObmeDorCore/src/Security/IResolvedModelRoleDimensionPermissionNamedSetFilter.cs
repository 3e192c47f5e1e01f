/*
 * The result of resolving a named set filter: its dimensionality as strings and the name of its
 * connected cube.
 */
using System.Collections.Generic;
using ObmeDor.DataSource.Schema;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security
{
	public interface IResolvedModelRoleDimensionPermissionNamedSetFilter
	{
		IReadOnlyList<string> Dimensionality { get; }
		string ConnectedCubeName { get; }
	}
}
