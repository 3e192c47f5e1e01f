using System;
using System.Linq;
using System.Threading;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// The diagnostic report read over the warehouse connection itself (an executor that may not open a
    /// server-level connection, e.g. Azure SQL with an instance connection only): server, database, version,
    /// product and edition, one "key: value" line each, as the server command executor reports them.
    /// </summary>
    public abstract partial class MsSqlServerWarehouseCommandExecutorBase
    {
        protected string RetrieveDiagnosticInformation(string databaseName, CancellationToken cancellationToken)
        {
            var row = DatabaseExecutor.ExecuteTableQuery(
                "SELECT @@SERVERNAME, CAST(SERVERPROPERTY('ProductVersion') AS nvarchar(128)), CAST(SERVERPROPERTY('Edition') AS nvarchar(128))",
                Log.Logger, cancellationToken).Rows.Single();
            return string.Join(Environment.NewLine,
                $"Server: {row[0]}", $"Database: {databaseName}", $"Version: {row[1]}", "Product: Microsoft SQL Server", $"Edition: {row[2]}");
        }
    }
}
