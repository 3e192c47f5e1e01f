/*
 * Converts a warehouse database to partial containment as the upgrade from V2017P2. On SQL Azure
 * it does nothing. Otherwise it enables contained database authentication on the server and then
 * refreshes every view, dropping any view that fails. Only after that does it set CONTAINMENT =
 * PARTIAL while the database is briefly held in single-user mode. Dropping a view also deletes
 * that view's row from Pelvazo.PipelinePublishedViews.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Serilog;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P3
{
    public class FromV2017P2ContainedDatabaseUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            if (IsAzure(executorContext, logger))
                return;

            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(EnableContainedDatabasesQuery, logger, null, CancellationToken.None);
            DropBrokenViews(executorContext.DatabaseQueryExecutor, logger);
            executorContext.DatabaseQueryExecutor.ExecuteNonQuery(SetDatabaseContainmentQuery, logger, null, CancellationToken.None);
        }

        static bool IsAzure(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            // The comparison is exact and case-sensitive. Any other edition string, such as an
            // on-premises edition, lets the upgrade continue.
            return GetServerEdition(executorContext, logger).Equals("SQL Azure");
        }

        static string GetServerEdition(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            return executorContext.DatabaseQueryExecutor.ExecuteScalar<string>(@"SELECT SERVERPROPERTY(N'Edition')", logger, CancellationToken.None);
        }

        static void DropBrokenViews(IDatabaseQueryExecutor queryExecutor, ILogger logger)
        {
            const string queryViews = @"SELECT SCHEMA_NAME(schema_id), name FROM sys.views";

            // ToList materializes the view list before the loop starts, so drops made inside the
            // loop never alter what is being iterated.
            foreach (var view in queryExecutor
                                     .ExecuteTableQuery(queryViews, logger, CancellationToken.None)
                                     .Rows.Select(r => (schemaName: (string)r[0], tableName: (string)r[1]))
                                     .ToList())
            {
                try
                {
                    // sp_refreshview rebinds the view's metadata to its underlying objects, and
                    // any SqlException is treated as proof that the view is broken. For example, a
                    // view named Sales in schema dbo is passed as 'dbo.Sales'.
                    queryExecutor.ExecuteNonQuery("EXECUTE sp_refreshview @viewName;", logger, null, CancellationToken.None, new SqlParameter("viewName", $"{view.schemaName}.{view.tableName}"));
                }
                catch (SqlException e)
                {
                    logger.Warning(e, "Encountered broken view '{ViewName}', dropping...", $"{view.schemaName}.{view.tableName}");
                    // The DROP and the registry DELETE run as one batch with the schema and view
                    // names as parameters. A failure here is not caught and stops the upgrade.
                    queryExecutor.ExecuteNonQuery(DropPublishedViewQuery(view), logger, null, CancellationToken.None, new SqlParameter("schemaName", view.schemaName), new SqlParameter("viewName", view.tableName));
                }
            }
        }

        static string EnableContainedDatabasesQuery
        {
            get
            {
                // This is a server-wide option. The guard skips sp_configure and RECONFIGURE when
                // the option is already 1, so a rerun changes nothing.
                return @"IF NOT EXISTS (
    SELECT value
    FROM sys.configurations
    WHERE name = N'contained database authentication' AND value = 1
)
BEGIN
    EXEC sp_configure @configname=contained_database_authentication, @configvalue=1
    RECONFIGURE
END";
            }
        }

        static string SetDatabaseContainmentQuery
        {
            get
            {
                // WITH ROLLBACK IMMEDIATE rolls back and disconnects other sessions so the
                // containment change gets exclusive access. MULTI_USER then reopens the database.
                return @"ALTER DATABASE CURRENT SET SINGLE_USER WITH ROLLBACK IMMEDIATE
ALTER DATABASE CURRENT SET CONTAINMENT = PARTIAL
ALTER DATABASE CURRENT SET MULTI_USER";
            }
        }

        static string DropPublishedViewQuery((string schemaName, string viewName) view)
        {
            // Identifiers cannot be parameters, so names are bracket-quoted with ] doubled. The
            // registry delete uses parameters and removes the view's row in
            // Pelvazo.PipelinePublishedViews.
            return $@"DROP VIEW [{EscapeIdentifier(view.schemaName)}].[{EscapeIdentifier(view.viewName)}]
DELETE FROM Pelvazo.PipelinePublishedViews
WHERE SchemaName = @schemaName AND ViewName = @viewName";
        }

        /// <summary>
        /// For example, a name a]b is emitted as [a]]b], which keeps the bracket-quoted identifier
        /// closed in the right place.
        /// </summary>
        static string EscapeIdentifier(string identifier) => identifier.EscapeByDoubling("]");

        public Version FromVersion
        {
            get { return WarehouseVersion.V2017P2; }
        }
    }
}
