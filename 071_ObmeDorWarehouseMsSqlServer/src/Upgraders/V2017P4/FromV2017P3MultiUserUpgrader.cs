/*
 * Upgrades from V2017P3 by running ALTER DATABASE CURRENT SET MULTI_USER, which returns the
 * current database to multi-user access. If the database is already multi-user, the statement
 * leaves its access mode unchanged.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P4
{
    public class FromV2017P3MultiUserUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(SetMultiUser, logger, null, CancellationToken.None);
        }

        static string SetMultiUser
        {
            get { return @"ALTER DATABASE CURRENT SET MULTI_USER"; }
        }

        public Version FromVersion
        {
            get { return WarehouseVersion.V2017P3; }
        }
    }
}
