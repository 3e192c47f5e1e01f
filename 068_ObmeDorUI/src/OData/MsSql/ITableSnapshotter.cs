/*
 * Fetches a snapshot table by id or creates one from a source table, user and query, and removes
 * tables older than a given age through a general connection.
 */
using System.Data.Common;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.OData.MsSql;

public interface ITableSnapshotter
{
    Task<SnapshottedTable> Get(DbConnection generalConnection, string snapshotId);

    Task<SnapshottedTable> Create(
        DbConnection userAssociatedConnection,
        TableId sourceTable,
        UserId userId,
        ODataSourceQuery query);

    Task CleanUpOldTables(DbConnection generalConnection, TimeSpan olderThan, CancellationToken cancellationToken);
}
