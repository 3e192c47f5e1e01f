/*
 * Upgrades from V2018P1 by adding a History filegroup with one data file to the current database,
 * and skips both steps on SQL Azure. The filegroup has to exist before the second statement can
 * add a file to it. The new file is placed beside the file of the default filegroup.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P2
{
    public class FromV2017P5AddHistoryFileGroupUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            if (NotAzure(executorContext, logger))
            {
                executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateHistoryFileGroup, logger, null, CancellationToken.None);
                executorContext.DatabaseQueryExecutor.ExecuteNonQuery(CreateFileForHistoryFileGroup, logger, null, CancellationToken.None);
            }
        }

        static bool NotAzure(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            // Only the exact edition string "SQL Azure" skips the filegroup work.
            return !GetServerEdition(executorContext, logger).Equals("SQL Azure");
        }

        static string GetServerEdition(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            return executorContext.DatabaseQueryExecutor.ExecuteScalar<string>(@"SELECT SERVERPROPERTY(N'Edition')", logger, CancellationToken.None);
        }

        static string CreateHistoryFileGroup
        {
            get { return @"ALTER DATABASE CURRENT ADD FILEGROUP [History]"; }
        }

        static string CreateFileForHistoryFileGroup
        {
            get
            {
                // Builds the file path by cutting the default filegroup's file path at its last
                // dot and appending _history.ndf. For example, C:\Data\Wh.mdf has length 14, and
                // the dot sits at position 4 of the reversed string. LEFT keeps 10 characters,
                // C:\Data\Wh, giving C:\Data\Wh_history.ndf. Single quotes in both the logical
                // name and the path are doubled, so the dynamic statement stays well formed.
                return @"DECLARE @fileName nvarchar(max) = DB_NAME() + '_history';

DECLARE @primaryFilePath nvarchar(max);
SELECT @primaryFilePath = physical_name
    FROM  sys.master_files AS mf
    JOIN  sys.filegroups AS fg on mf.data_space_id = fg.data_space_id
    WHERE mf.database_id = DB_ID()
    AND   fg.is_default = 1

DECLARE @filePath nvarchar(max);
SET @filePath = LEFT(@primaryFilePath, LEN(@primaryFilePath)-CHARINDEX('.', REVERSE(@primaryFilePath),1)) + '_history.ndf';

DECLARE @sql AS nvarchar(max);
SET @sql = 'ALTER DATABASE CURRENT ADD FILE (NAME=''' + REPLACE(@fileName, '''', '''''') + ''', FILENAME=''' + REPLACE(@filePath, '''', '''''') +  ''', FILEGROWTH=10%) TO FILEGROUP [History]';
EXEC(@sql);";
            }
        }

        public Version FromVersion
        {
            get { return WarehouseVersion.V2018P1; }
        }
    }
}
