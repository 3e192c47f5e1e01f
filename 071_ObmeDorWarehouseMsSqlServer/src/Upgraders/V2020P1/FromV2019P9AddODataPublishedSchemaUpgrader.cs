/*
 * Creates the [Pelvazo].[PublishedSchema] table when upgrading from V2019P9. The table is keyed by
 * a 36-character Id and has a nullable Schema text column. The IF NOT EXISTS guard makes the step
 * do nothing when an object with that name already exists, so running it again does not fail.
 */
using System;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2020P1
{
    public class FromV2019P9AddODataPublishedSchemaUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreatePublishedSchemaTableQuery, logger);
        }

        public Version FromVersion => WarehouseVersion.V2019P9;

        private static string CreatePublishedSchemaTableQuery
        {
            get
            {
                return
                    @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Pelvazo].[PublishedSchema]'))
BEGIN
    CREATE TABLE [Pelvazo].[PublishedSchema]
    (
        [Id]     [nvarchar](36)  NOT NULL PRIMARY KEY,
        [Schema] [nvarchar](max) NULL
    )
END";
            }
        }
    }
}
