/*
 * Upgrades from V2017P4 by creating the Pelvazo.PublishedRoles table, which holds a role id, a
 * role name and an optional SQL user name.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P5
{
    public class FromV2017P4PublishedRolesTableUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreatePublishedRolesTableQuery, logger, null, CancellationToken.None);
        }

        static string CreatePublishedRolesTableQuery
        {
            get
            {
                // This CREATE TABLE has no existence check, so running it again when the table
                // already exists raises an error.
                return @"CREATE TABLE [Pelvazo].[PublishedRoles](
	[RoleId] [nvarchar](36) NOT NULL,
	[RoleName] [nvarchar](450) NOT NULL,
	[SqlUserName] [nvarchar](450) NULL
)";
            }
        }

        public Version FromVersion
        {
            get { return WarehouseVersion.V2017P4; }
        }
    }
}
