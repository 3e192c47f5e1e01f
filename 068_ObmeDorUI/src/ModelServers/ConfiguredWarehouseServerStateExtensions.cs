/*
 * Extension that dispatches a configured warehouse server to one of four handlers by runtime type
 * and returns that handler's result. Any type outside the four cases throws.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.ModelServers;

namespace ObmeDor.UI.ModelServers
{
    public static class ConfiguredWarehouseServerStateExtensions
    {
        public static T Match<T>(
            this IConfiguredWarehouseServer warehouseServer,
            [InstantHandle] Func<IConfiguredMsSqlServerWarehouseServer, T> sqlServer,
            [InstantHandle] Func<IConfiguredProvisionedAzureSqlWarehouseServer, T> provisionedAzureSql,
            [InstantHandle] Func<IConfiguredProvisionedMsSqlServerWarehouseServer, T> provisionedSqlServer,
            [InstantHandle] Func<IConfiguredByoAzureSqlWarehouseServer, T> byoAzureSql)
        {
            // The first matching case wins. A null server matches none of the cases and reaches
            // the default.
            switch (warehouseServer)
            {
                case IConfiguredMsSqlServerWarehouseServer modelServer:
                    return sqlServer(modelServer);

                case IConfiguredProvisionedAzureSqlWarehouseServer modelServer:
                    return provisionedAzureSql(modelServer);

                case IConfiguredProvisionedMsSqlServerWarehouseServer modelServer:
                    return provisionedSqlServer(modelServer);

                case IConfiguredByoAzureSqlWarehouseServer modelServer:
                    return byoAzureSql(modelServer);

                default:
                    // A new warehouse server type needs a case here, or every Match call on it
                    // throws.
                    throw new ArgumentOutOfRangeException(nameof(warehouseServer));
            }
        }
    }
}
