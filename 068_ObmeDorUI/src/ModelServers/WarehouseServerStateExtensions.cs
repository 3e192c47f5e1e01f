/*
 * Dispatches on the runtime kind of a warehouse server state among four cases: user-configured MS
 * SQL Server, provisioned Azure SQL, provisioned MS SQL Server, and the
 * IByoAzureSqlWarehouseServerState case. Switch runs the matching action and Match returns the
 * matching function's result. Both throw ArgumentOutOfRangeException for null or any other
 * implementation.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.ModelServers
{
    public static class WarehouseServerStateExtensions
    {
        public static void Switch(this IWarehouseServerState warehouseServerState,
            [InstantHandle] Action<IMsSqlServerWarehouseServerState> sqlServer,
            [InstantHandle] Action<IProvisionedAzureSqlWarehouseServerState> provisionedAzureSql,
            [InstantHandle] Action<IProvisionedMsSqlServerWarehouseServerState> provisionedSqlServer,
            [InstantHandle] Action<IByoAzureSqlWarehouseServerState> azureSql)
        {
            switch (warehouseServerState)
            {
                // The IByoAzureSqlWarehouseServerState case is tested first even though its
                // delegate comes last in the parameter list. An object that implements both it and
                // IMsSqlServerWarehouseServerState therefore goes to azureSql.
                case IByoAzureSqlWarehouseServerState azureSqlWarehouseServerState: azureSql(azureSqlWarehouseServerState); break;
                case IMsSqlServerWarehouseServerState msSqlServer: sqlServer(msSqlServer); break;
                case IProvisionedAzureSqlWarehouseServerState provisionedAzure: provisionedAzureSql(provisionedAzure); break;
                case IProvisionedMsSqlServerWarehouseServerState provisionedMsSqlServerWarehouseServerState: provisionedSqlServer(provisionedMsSqlServerWarehouseServerState); break;
                default: throw new ArgumentOutOfRangeException(nameof(warehouseServerState));
            }
        }

        public static T Match<T>(this IWarehouseServerState warehouseServerState,
          [InstantHandle] Func<IMsSqlServerWarehouseServerState, T> sqlServer,
          [InstantHandle] Func<IProvisionedAzureSqlWarehouseServerState, T> provisionedAzureSql,
          [InstantHandle] Func<IProvisionedMsSqlServerWarehouseServerState, T> provisionedSqlServer,
          [InstantHandle] Func<IByoAzureSqlWarehouseServerState, T> azureSql)
        {
            // The switch expression keeps the same case order as Switch, so both methods send a
            // given object to the same delegate. The discard arm turns any unmatched value, null
            // included, into an exception.
            return warehouseServerState switch
            {
                IByoAzureSqlWarehouseServerState azureSqlWarehouseServerState => azureSql(azureSqlWarehouseServerState),
                IMsSqlServerWarehouseServerState msSqlServer => sqlServer(msSqlServer),
                IProvisionedAzureSqlWarehouseServerState provisionedAzure => provisionedAzureSql(provisionedAzure),
                IProvisionedMsSqlServerWarehouseServerState provisionedMsSqlServerWarehouseServerState => provisionedSqlServer(provisionedMsSqlServerWarehouseServerState),
                _ => throw new ArgumentOutOfRangeException(nameof(warehouseServerState))
            };
        }
    }
}
