/*
 * Defines a closed set of warehouse role permission types and a Match extension that picks one
 * handler per type. Six of the permissions carry no data, so only their type matters.
 * TableSelectPermission also carries the table it applies to.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    public sealed class ForReportingSchemaSelectPermission : IRolePermission { }
    public sealed class ExecuteStagingPermission : IRolePermission { }
    public sealed class ExecuteDboPermission : IRolePermission { }
    public sealed class ExecuteWarehousePermission : IRolePermission { }
    public sealed class CreateTablesPermission : IRolePermission { }
    public sealed class AlterSnapshotsPermission : IRolePermission { }

    public sealed class TableSelectPermission : IRolePermission
    {
        public ITableId TableId { get; }

        public TableSelectPermission(ITableId tableId)
        {
            TableId = tableId;
        }
    }

    public static class RolePermissionExtensions
    {
        /// <summary>
        /// Runs exactly the handler for the permission's runtime type and returns its result; a new
        /// permission type needs a new parameter and case here, or Match throws for it.
        /// </summary>
        public static T Match<T>(this IRolePermission rolePermission,
            System.Func<ForReportingSchemaSelectPermission, T> forReportingSchemaSelect,
            System.Func<TableSelectPermission, T> tableSelect,
            System.Func<ExecuteStagingPermission, T> executeStaging,
            System.Func<ExecuteDboPermission, T> executeDbo,
            System.Func<ExecuteWarehousePermission, T> executeWarehouse,
            System.Func<AlterSnapshotsPermission, T> alterSnapshots,
            System.Func<CreateTablesPermission, T> createTables)
        {
            switch (rolePermission)
            {
                case ForReportingSchemaSelectPermission permission:
                    return forReportingSchemaSelect(permission);
                case TableSelectPermission permission:
                    return tableSelect(permission);
                case ExecuteStagingPermission permission:
                    return executeStaging(permission);
                case ExecuteDboPermission permission:
                    return executeDbo(permission);
                case ExecuteWarehousePermission permission:
                    return executeWarehouse(permission);
                case AlterSnapshotsPermission permission:
                    return alterSnapshots(permission);
                case CreateTablesPermission permission:
                    return createTables(permission);
                // Any other IRolePermission implementation reaches this default and throws. So
                // does a null rolePermission, since type patterns never match null.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(rolePermission));
            }
        }
    }
}
