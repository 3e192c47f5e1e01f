/*
 * Upgrades from V2017P1R03 by creating the Supporting schema when it is absent. It then registers
 * that schema in Pelvazo.Schemas, reusing an owner id read from the same table. The create is
 * guarded by IF NOT EXISTS and can be rerun, but the registry insert has no such guard.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using Serilog;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P2
{
    public class FromV2017P1R03AddSupportingSchema : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            const string createSchemaQuery =
                @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = N'Supporting')
    EXEC(N'CREATE SCHEMA [Supporting]')";

            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(createSchemaQuery, logger, null, CancellationToken.None);

            // TOP 1 without ORDER BY returns the owner id of whichever row the server reads first.
            var ownerId = executorContext.DatabaseQueryExecutor.ExecuteScalar<string>("SELECT TOP 1 OwnerId FROM Pelvazo.Schemas", logger, CancellationToken.None);
            // With no rows in Pelvazo.Schemas there is no owner to reuse, so the Supporting schema is
            // created but not registered.
            if (ownerId.IsNullOrEmpty())
                return;

            // An INSERT with no column list needs Pelvazo.Schemas to have exactly two columns, in
            // the order name then owner id.
            var insertInSchemasQuery = @"INSERT INTO Pelvazo.Schemas VALUES ('Supporting', @ownerId)";

            // The owner id goes in as a SqlParameter rather than being spliced into the SQL text.
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(insertInSchemasQuery, logger, null, CancellationToken.None, new SqlParameter("ownerId", ownerId));
        }

        public Version FromVersion
        {
            get { return WarehouseVersion.V2017P1R03; }
        }
    }
}
