/*
 * The stored form of model permissions, mirroring IModelRoleModelPermissions but holding schema
 * permissions as state. Besides single add, remove and set calls, it has Init methods that take
 * whole sequences of dimension permissions and table filters, for filling the state in one step.
 */
using ObmeDor.CubeModel;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleModelPermissionsState
	{
		IModelRoleSchemaPermissionsState SchemaPermissions { get; }
		IReadOnlyList<IModelRoleDimensionPermissions> DimensionPermissions { get; }
		void AddDimensionPermission(IModelRoleDimensionPermissions permission);
		void RemoveDimensionPermission(CubeDimensionId cubeDimensionId);
		void InitDimensionPermissions(IEnumerable<IModelRoleDimensionPermissions> dimensionPermissions);

		IReadOnlyList<TableFilterExpression> TableFilterExpressions { get; }
		void SetTableFilterExpression(TableFilterExpression tableFilterExpression);
		void RemoveTableFilterExpression(string tableName);
		void InitTableFilterExpressions(IEnumerable<TableFilterExpression> tableFilterExpressions);
	}
}
