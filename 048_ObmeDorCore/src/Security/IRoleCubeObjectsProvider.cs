/*
 * Lists the cube dimensions, measure groups and table names that a role's schema permissions
 * include. Each query takes the same permissions object and returns a read-only list.
 */
using System.Collections.Generic;
using Pelvazo.Utilities;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
	public interface IRoleCubeObjectsProvider
	{
		IReadOnlyList<CubeDimension> CubeDimensionsInRole(IModelRoleSchemaPermissions roleSchemaPermissions);
		IReadOnlyList<MeasureGroup> MeasureGroupsInRole(IModelRoleSchemaPermissions roleSchemaPermissions);
		IReadOnlyList<string> TablesInRole(IModelRoleSchemaPermissions roleSchemaPermissions);
	}
}
