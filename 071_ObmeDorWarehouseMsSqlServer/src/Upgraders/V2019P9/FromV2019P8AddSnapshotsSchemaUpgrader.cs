/*
 * Adds a Snapshots schema with an Index table, and registers the schema in [Pelvazo].[Schemas],
 * when upgrading from V2019P8. Both creation steps check for existing objects first, so they do
 * nothing when those objects are already there. The owner for the new registration row is copied
 * from the first OwnerId found in [Pelvazo].[Schemas].
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P9
{
    public class FromV2019P8AddSnapshotsSchemaUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateSchemaQuery, logger);
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateIndexTableQuery, logger);

            string ownerId = executorContext.DatabaseQueryExecutor.ExecuteScalar<string>(GetOwnerIdQuery, logger);
            // With no existing row in Pelvazo.Schemas there is no owner to copy, so the ownership row
            // is skipped and only the schema and table remain.
            if (string.IsNullOrEmpty(ownerId))
                return;

            // The owner id is sent as a SqlParameter instead of being written into the SQL text.
            // The insert has no column list, so it depends on the table having exactly these two
            // columns in this order.
            string query = @"INSERT INTO Pelvazo.Schemas VALUES (N'Snapshots', @ownerId)";
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(query, logger, null, CancellationToken.None, new SqlParameter("ownerId", ownerId));
        }

        public Version FromVersion => WarehouseVersion.V2019P8;

        private static string CreateSchemaQuery
        {
            get
            {
                // CREATE SCHEMA must be alone in its batch, so it runs through EXEC inside the IF.
                return
                    @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = N'Snapshots')
    EXEC(N'CREATE SCHEMA [Snapshots]')";
            }
        }

        private static string CreateIndexTableQuery
        {
            get
            {
                return
                    @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Snapshots].[Index]'))
BEGIN
    CREATE TABLE [Snapshots].[Index]
    (
        SnapshotId   NVARCHAR(32) NOT NULL PRIMARY KEY,
        TableName    NVARCHAR(128) NOT NULL,
        UserId       NVARCHAR(450) NOT NULL,
        NumberOfRows BIGINT NOT NULL,
        LastTouched  DATETIME NOT NULL
    )
END";
            }
        }

        private static string GetOwnerIdQuery
        {
            get
            {
                return
                    @"SELECT TOP 1 [OwnerId] FROM [Pelvazo].[Schemas]";
            }
        }
    }
}
