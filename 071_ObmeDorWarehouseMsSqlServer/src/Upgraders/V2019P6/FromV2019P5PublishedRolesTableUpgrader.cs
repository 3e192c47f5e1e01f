/*
 * Creates a [Pelvazo].[RoleMapping] table with RoleId, RoleName and RoleMapping columns when
 * upgrading from V2019P5. The CREATE TABLE has no existence check, so it fails if a table with
 * that name is already there.
 */
using System;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P6
{
    public class FromV2019P5PublishedRolesTableUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreatePublishedRolesTableQuery, logger);
        }

        public Version FromVersion => WarehouseVersion.V2019P5;

        private static string CreatePublishedRolesTableQuery
        {
            get
            {
                return @"CREATE TABLE [Pelvazo].[RoleMapping](
	[RoleId] [nvarchar](36) NOT NULL,
	[RoleName] [nvarchar](max) NOT NULL,
	[RoleMapping] [nvarchar](max) NULL
)";
            }
        }
    }
}
