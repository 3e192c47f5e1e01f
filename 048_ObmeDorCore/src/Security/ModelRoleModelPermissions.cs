using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security
{
    /// <summary>
    /// Thin view over the role's permission state (as ModelRoleSchemaPermissions and ModelRoleWarehouseOptions are):
    /// every change goes straight through to the state; the schema permissions are hydrated over the state's own.
    /// </summary>
    public class ModelRoleModelPermissions : IModelRoleModelPermissions
    {
        private readonly IModelRoleModelPermissionsState _state;

        public ModelRoleModelPermissions(IModelRoleModelPermissionsState state, IModelRoleSchemaPermissions schemaPermissions)
        {
            _state = state;
            SchemaPermissions = schemaPermissions;
        }

        public IModelRoleSchemaPermissions SchemaPermissions { get; }

        public IReadOnlyList<IModelRoleDimensionPermissions> DimensionPermissions => _state.DimensionPermissions;

        public void AddDimensionPermission(IModelRoleDimensionPermissions permission) => _state.AddDimensionPermission(permission);

        public void RemoveDimensionPermission(CubeDimensionId cubeDimensionId) => _state.RemoveDimensionPermission(cubeDimensionId);

        public IReadOnlyList<TableFilterExpression> TableFilterExpressions => _state.TableFilterExpressions;

        public void SetTableFilterExpression(TableFilterExpression tableFilterExpression) => _state.SetTableFilterExpression(tableFilterExpression);

        public void RemoveTableFilterExpression(string tableName) => _state.RemoveTableFilterExpression(tableName);
    }
}
