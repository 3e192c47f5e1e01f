using System;
using System.Data.SqlClient;
using System.Threading;
using Serilog;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P1
{
    public class FromV2017P5AddHistorySchemaUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            // The IF NOT EXISTS guard makes schema creation repeatable, but the Pelvazo.Schemas insert
            // below is not guarded.
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateSchemaQuery, logger, null, CancellationToken.None);

            string ownerId = executorContext.DatabaseQueryExecutor.ExecuteScalar<string>(GetOwnerIdQuery, logger, CancellationToken.None);
            // With no rows in Pelvazo.Schemas there is no owner to copy, so History is created but not
            // registered.
            if (ownerId.IsNullOrEmpty())
                return;

            executorContext.DatabaseQueryExecutor.ExecuteNonQuery("INSERT INTO Pelvazo.Schemas VALUES (N'History', @ownerId)", logger, null, CancellationToken.None, new SqlParameter("ownerId", ownerId));
        }

        private static string CreateSchemaQuery
        {
            get
            {
                return @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = N'History')
    EXEC(N'CREATE SCHEMA [History]')";
            }
        }

        private static string GetOwnerIdQuery
        {
            get { return @"SELECT TOP 1 [OwnerId] FROM [Pelvazo].[Schemas]"; }
        }

        public Version FromVersion
        {
            get { return WarehouseVersion.V2017P5; }
        }
    }
}
