/*
 * Defines the warehouse table that PublishedModelRolesRepository reads and writes: its table id,
 * its three columns and their SQL types.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Security.Warehouse;

public static class PublishedModelRolesRepositorySchema
{
    public static readonly PelvazoTableId TableId = new("PublishedRoles");

    internal static readonly SqlDataType RoleIdDataType = SqlStringDataType.Guid;
    internal static readonly SqlDataType PropertiesDataType = SqlStringDataType.Default;
    internal const string RoleIdColumn = "RoleId";
    internal const string RoleNameColumn = "RoleName";
    internal const string SqlUserNameColumn = "SqlUserName";

    /// <summary>
    /// Only SqlUserName is marked nullable through the named argument. RoleName takes the
    /// constructor's default, and RoleId passes an extra true flag.
    /// </summary>
    public static readonly WarehouseTableSchema TableSchema = new([
        new WarehouseTableColumn(RoleIdColumn, RoleIdDataType, true),
        new WarehouseTableColumn(RoleNameColumn, PropertiesDataType),
        new WarehouseTableColumn(SqlUserNameColumn, PropertiesDataType, isNullable: true)
    ]);
}
