/*
 * Resolves a named set reference to a filter giving its dimensionality and connected cube name.
 */
using ObmeDor.DataSource.Schema;
using ObmeDor.CubeModel;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleDimensionPermissionNamedSetFilterResolver
	{
		IResolvedModelRoleDimensionPermissionNamedSetFilter Resolve(INamedSetReference namedSetId);
	}
}
