using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security;

/// <summary>
/// Thin view over the role's stored permissions (as <see cref="ModelRoleSchemaPermissions"/> is over its schema
/// permissions): every change goes straight through to the state.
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
