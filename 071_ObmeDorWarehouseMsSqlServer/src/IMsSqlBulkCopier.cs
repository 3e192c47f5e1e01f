using System;
using System.Data.SqlClient;
using JetBrains.Annotations;
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer;

/// <summary>
/// The IExecutionContext logger is not necessarily congruent with the analysis logger. This class can be used to
/// insert data from a data-table into a database table in a more performant fashion - with the caveats that it
/// needs to know how to resolve the destination table and that this may not be able to be done externally.
/// </summary>
public interface IMsSqlBulkCopier
{
    /// <summary>
    /// InstantHandle means the delegate is invoked only during this call, so it may capture
    /// short-lived state. Each loaned connection is disposed within the copy.
    /// </summary>
    void BulkCopy(
        // The connection is provided with a getter, rather than as an IConnectionProvider so that the connection can be disposed within a using clause
        [InstantHandle] Func<ILoaned<System.Data.Common.DbConnection>> getDbConnection,
        string destinationTableName,
        IDataTable data,
        int batchSize,
        ILogger logger);
}
