/*
 * Gathers a role's schema permissions, per-dimension permissions and table filter expressions.
 * Dimension permissions are removed by cube dimension id and table filters by table name. A table
 * filter is set rather than added.
 */
using ObmeDor.CubeModel;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleModelPermissions
	{
		IModelRoleSchemaPermissions SchemaPermissions { get; }
		IReadOnlyList<IModelRoleDimensionPermissions> DimensionPermissions { get; }
		void AddDimensionPermission(IModelRoleDimensionPermissions permission);
		void RemoveDimensionPermission(CubeDimensionId cubeDimensionId);

		IReadOnlyList<TableFilterExpression> TableFilterExpressions { get; }
		void SetTableFilterExpression(TableFilterExpression tableFilterExpression);
		void RemoveTableFilterExpression(string tableName);
	}
}
