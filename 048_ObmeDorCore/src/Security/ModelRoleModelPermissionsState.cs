/*
 * Holds a role's schema permissions together with mutable lists of dimension permissions and table
 * filter expressions. Both lists are copied from the sequences passed to the constructor or to the
 * Init methods, so later changes to those sequences are not seen here. The read-only properties
 * expose the live lists, so callers see every Add, Remove or Set made afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security;

/// <summary>
/// The stored permissions of a model role (no file implemented <see cref="IModelRoleModelPermissionsState"/>;
/// written from the interface and 068's ModelRoleModelPermissionsConverter, which passes schema permissions,
/// dimension permissions and table filter expressions).
/// </summary>
public class ModelRoleModelPermissionsState : IModelRoleModelPermissionsState
{
    private List<IModelRoleDimensionPermissions> dimensionPermissions;
    private List<TableFilterExpression> tableFilterExpressions;

    public ModelRoleModelPermissionsState(
        IModelRoleSchemaPermissionsState schemaPermissions,
        IEnumerable<IModelRoleDimensionPermissions> dimensionPermissions,
        IEnumerable<TableFilterExpression> tableFilterExpressions)
    {
        SchemaPermissions = schemaPermissions;
        // ToList copies the sequence; enumerating a null argument here would throw.
        this.dimensionPermissions = dimensionPermissions.ToList();
        this.tableFilterExpressions = tableFilterExpressions.ToList();
    }

    public IModelRoleSchemaPermissionsState SchemaPermissions { get; }

    /// <summary>
    /// This returns the same list instance, not a snapshot.
    /// </summary>
    public IReadOnlyList<IModelRoleDimensionPermissions> DimensionPermissions => dimensionPermissions;

    public void AddDimensionPermission(IModelRoleDimensionPermissions permission) => dimensionPermissions.Add(permission);

    /// <summary>
    /// Every permission whose CubeDimensionId equals the given id is removed; none matching leaves
    /// the list unchanged.
    /// </summary>
    public void RemoveDimensionPermission(CubeDimensionId cubeDimensionId) =>
        dimensionPermissions.RemoveAll(p => Equals(p.CubeDimensionId, cubeDimensionId));

    public void InitDimensionPermissions(IEnumerable<IModelRoleDimensionPermissions> dimensionPermissions) =>
        this.dimensionPermissions = dimensionPermissions.ToList();

    public IReadOnlyList<TableFilterExpression> TableFilterExpressions => tableFilterExpressions;

    /// <summary>One expression a table: a new one replaces the table's earlier one.</summary>
    public void SetTableFilterExpression(TableFilterExpression tableFilterExpression)
    {
        // Removing before adding keeps at most one entry per table name. For example, setting an
        // expression for Sales twice leaves one entry, the newer one, at the end of the list.
        RemoveTableFilterExpression(tableFilterExpression.TableName);
        tableFilterExpressions.Add(tableFilterExpression);
    }

    /// <summary>
    /// Table names are compared with the string == operator, which is ordinal and case-sensitive.
    /// </summary>
    public void RemoveTableFilterExpression(string tableName) =>
        tableFilterExpressions.RemoveAll(t => t.TableName == tableName);

    /// <summary>
    /// This replaces the whole list, dropping every earlier expression.
    /// </summary>
    public void InitTableFilterExpressions(IEnumerable<TableFilterExpression> tableFilterExpressions) =>
        this.tableFilterExpressions = tableFilterExpressions.ToList();
}
