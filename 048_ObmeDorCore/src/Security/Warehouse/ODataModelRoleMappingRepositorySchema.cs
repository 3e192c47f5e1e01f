/*
 * Holds the table id, column names, SQL types and column layout that the role mapping repository
 * shares. Queries and the table definition refer to these same names.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Security.Warehouse;

public static class ODataModelRoleMappingRepositorySchema
{
    internal const string RoleIdColumn = "RoleId";
    /// <summary>
    /// Evaluates to "RoleName", the name of the read model's property.
    /// </summary>
    internal const string RoleNameColumn = nameof(ModelRoleMapping.RoleName);
    internal const string RoleMapping = nameof(RoleMapping);

    /// <summary>
    /// The table is named after the mapping column's name, "RoleMapping".
    /// </summary>
    public static readonly PelvazoTableId TableId = new(RoleMapping);

    internal static readonly SqlDataType RoleIdDataType = SqlStringDataType.Guid;
    internal static readonly SqlDataType PropertiesDataType = SqlStringDataType.Max;

    public static readonly WarehouseTableSchema TableSchema = new(
    [
        new WarehouseTableColumn(RoleIdColumn,   RoleIdDataType,     true,  false),
        new WarehouseTableColumn(RoleNameColumn, PropertiesDataType, false, false),
        new WarehouseTableColumn(RoleMapping,    PropertiesDataType, false, true),
    ]);
}
