/*
 * Sets the ForceStructureUpdate property in [Pelvazo].[Properties] to 'true' when upgrading from
 * V2019P1. The delete runs first, so the insert replaces any earlier row instead of adding a
 * second one beside it.
 */
using System;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P2
{
    public class FromV2019P1ForceRepublishUpgrader : IWarehouseUpgrader
    {
        public Version FromVersion => WarehouseVersion.V2019P1;

        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            var query = @"DELETE FROM [Pelvazo].[Properties] WHERE PropertyName = 'ForceStructureUpdate'";
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(query, logger);

            var addQuery = @"INSERT INTO [Pelvazo].[Properties] ([PropertyName], [PropertyValue]) VALUES ('ForceStructureUpdate', 'true')";
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(addQuery, logger);
        }
    }
}
