/*
 * Copies the result of an OData source query into a new table in the Snapshots schema and records
 * that table in Snapshots.Index with its row count, owning user and last-touched time. Create
 * builds the table and its index row in one transaction. Get looks up a snapshot by id and
 * refreshes its last-touched time. CleanUpOldTables finds snapshots left untouched for too long
 * and removes their tables and index rows together. The index table is the state the three share:
 * Get finds a snapshot only after Create has committed, and keeps finding it until a cleanup
 * judges it stale.
 */
using static ObmeDor.Warehouse.SqlQueryLowLevelBuildingBlockHelper;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.Core.Warehouse;
using ObmeDor.Warehouse;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Text;

namespace ObmeDor.UI.OData.MsSql
{
    [SingleInstance(As = new[] {typeof(ITableSnapshotter)})]
    public class TableSnapshotter : ITableSnapshotter
    {
        public TableSnapshotter(ODataQueryTimeoutSeconds timeout)
        {
            _timeout = timeout;
        }

        public async Task<SnapshottedTable> Get(DbConnection generalConnection, string snapshotId)
        {
            using (DbCommand command = generalConnection.CreateCommand())
            {
                // One batch: the UPDATE refreshes LastTouched, so every read keeps the snapshot
                // from being cleaned up, and the SELECT then returns its row; the UPDATE yields no
                // result set, so the reader starts on the SELECT.
                command.CommandText = "\r\nUPDATE [Snapshots].[" + SnapshotIndex + "]\r\nSET    LastTouched = GETDATE()\r\nWHERE  SnapshotId = @snapshotId;" + "\r\nSELECT TableName, SnapshotId, UserId, NumberOfRows\r\nFROM   [Snapshots].[" + SnapshotIndex + "]\r\nWHERE  SnapshotId = @snapshotId";
                SqlParameter sqlParameter = new SqlParameter()
                {
                    ParameterName = "@snapshotId",
                    Value = snapshotId
                };
                command.Parameters.Add(sqlParameter);
                using (DbDataReader reader = await command.ExecuteReaderAsync(CancellationToken.None).ConfigureAwait(false))
                {
                    // Only the first matching row is used; an unknown id gives no row, and the
                    // method returns null.
                    if (await reader.ReadAsync(CancellationToken.None).ConfigureAwait(false))
                    {
                        return new SnapshottedTable()
                        {
                            Schema = "Snapshots",
                            TableName = reader.GetString(reader.GetOrdinal("TableName")),
                            SnapshotId = reader.GetString(reader.GetOrdinal("SnapshotId")),
                            UserId = new UserId(reader.GetString(reader.GetOrdinal("UserId"))),
                            RowCount = reader.GetInt64(reader.GetOrdinal("NumberOfRows"))
                        };
                    }
                }
            }
            return null;
        }

        public async Task<SnapshottedTable> Create(DbConnection userAssociatedConnection, TableId sourceTable, UserId userId, ODataSourceQuery query)
        {
            // The "N" format gives 32 hex digits without hyphens, so the id contains no comma,
            // which DeleteSnapshots relies on when it splits the joined ids.
            string guid = System.Guid.NewGuid().ToString("N");
            SnapshottedTable snapshot = new SnapshottedTable
            {
                Schema = "Snapshots",
                TableName = sourceTable.TableName.Truncate(MsSqlServerWarehouseCapabilities.SqlServerMaxTableNameLength - guid.Length - 1) + "_" + guid,
                SnapshotId = guid,
                UserId = userId
            };
            // The table copy and its index row commit together; on any failure both are rolled
            // back and the exception is rethrown, so no table exists without its index row, or the
            // reverse.
            using (DbTransaction transaction = userAssociatedConnection.BeginTransaction())
            {
                try
                {
                    SnapshottedTable snapshottedTable = snapshot;
                    int rowCount = await SnapshotTable(userAssociatedConnection, transaction, query, snapshot).ConfigureAwait(false);
                    // RowCount must be set before RecordSnapshot runs, because RecordSnapshot
                    // writes it into NumberOfRows; snapshottedTable and snapshot are the same
                    // object.
                    snapshottedTable.RowCount = rowCount;
                    await RecordSnapshot(userAssociatedConnection, transaction, snapshot).ConfigureAwait(false);
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
            return snapshot;
        }

        private async Task<int> SnapshotTable(DbConnection sqlConnection, DbTransaction transaction, ODataSourceQuery query, SnapshottedTable snapshot)
        {
            using (DbCommand command = sqlConnection.CreateCommand())
            {
                command.Connection = sqlConnection;
                command.Transaction = transaction;
                // SELECT INTO creates the snapshot table from the query, and the IDENTITY function
                // adds a bigint __RowNumber column numbered from 1. The Top, From, Where and
                // OrderBy parts of the query are inserted as their string forms, for example "TOP
                // 50" from TopCount, and the query's parameters are attached to this command.
                command.CommandText = "\r\nSELECT " + query.Top + " IDENTITY(BIGINT,1,1) AS " + OrderingColumn + ", " + query.Columns + "\r\nINTO " + SnapshotTableName(snapshot) + "\r\n" + query.From + " " + query.Where + " " + query.OrderBy;
                command.Parameters.AddRange(query.Parameters.ToArray());
                // Only this copy command gets the configured OData timeout; the other commands
                // here keep the provider's default.
                command.CommandTimeout = (int)_timeout;
                // For SELECT INTO, the affected count is the number of rows copied, and it becomes
                // the snapshot's row count.
                return await command.ExecuteNonQueryAsync(CancellationToken.None).ConfigureAwait(false);
            }
        }

        private static async Task RecordSnapshot(DbConnection sqlConnection, DbTransaction transaction, SnapshottedTable snapshot)
        {
            using (DbCommand command = sqlConnection.CreateCommand())
            {
                command.Connection = sqlConnection;
                command.Transaction = transaction;
                // LastTouched starts at the server's current time, so a new snapshot becomes
                // eligible for cleanup only after the age limit has passed.
                command.CommandText = "\r\nINSERT INTO [Snapshots].[" + SnapshotIndex + "](\r\n    SnapshotId, TableName, UserId, NumberOfRows, LastTouched\r\n) VALUES (\r\n    @snapshotId, @tableName, @userId, @rowCount, GETDATE()\r\n)";
                SqlParameter snapshotIdParameter = new SqlParameter()
                {
                    ParameterName = "@snapshotId",
                    Value = snapshot.SnapshotId
                };
                command.Parameters.Add(snapshotIdParameter);
                SqlParameter tableNameParameter = new SqlParameter()
                {
                    ParameterName = "@tableName",
                    Value = snapshot.TableName
                };
                command.Parameters.Add(tableNameParameter);
                SqlParameter userIdParameter = new SqlParameter()
                {
                    ParameterName = "@userId",
                    Value = snapshot.UserId.Value
                };
                command.Parameters.Add(userIdParameter);
                SqlParameter rowCountParameter = new SqlParameter()
                {
                    ParameterName = "@rowCount",
                    Value = snapshot.RowCount
                };
                command.Parameters.Add(rowCountParameter);
                await command.ExecuteNonQueryAsync(CancellationToken.None).ConfigureAwait(false);
            }
        }

        public async Task CleanUpOldTables(DbConnection generalConnection, TimeSpan olderThan, CancellationToken cancellationToken)
        {
            IList<SnapshottedTable> snapshotsToDelete = await GetSnapshotsOlderThan(generalConnection, olderThan, cancellationToken).ConfigureAwait(false);
            // With nothing stale, the method returns before opening a transaction; an empty list
            // would also leave DROP TABLE IF EXISTS with no table name.
            if (((System.Collections.IEnumerable)snapshotsToDelete).None())
                return;
            // Tables are dropped before their index rows are deleted, both in one transaction, so
            // a failure rolls back both steps and the same snapshots are found again on the next
            // run.
            using (DbTransaction transaction = generalConnection.BeginTransaction(IsolationLevel.ReadUncommitted))
            {
                try
                {
                    await DeleteSnapshotTables(transaction, snapshotsToDelete, cancellationToken).ConfigureAwait(false);
                    await DeleteSnapshots(transaction, snapshotsToDelete, cancellationToken).ConfigureAwait(false);
                    transaction.Commit();
                    return;
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        private static async Task<IList<SnapshottedTable>> GetSnapshotsOlderThan(DbConnection generalConnection, TimeSpan olderThan, CancellationToken cancellationToken)
        {
            using (DbCommand command = generalConnection.CreateCommand())
            {
                // DATEDIFF(mi, ...) counts minute boundaries crossed. With @minutes at 10, a
                // snapshot counts as stale once 11 boundaries have passed since LastTouched, which
                // is between 10 and 11 minutes of elapsed time depending on when in the minute it
                // was touched.
                command.CommandText = "\r\nSELECT  SnapshotId, TableName\r\nFROM    [Snapshots].[" + SnapshotIndex + "]\r\nWHERE   DATEDIFF(mi, LastTouched, GETDATE()) > @minutes";
                SqlParameter sqlParameter = new SqlParameter()
                {
                    ParameterName = "minutes",
                    Value = System.Convert.ToInt32(olderThan.TotalMinutes)
                };
                command.Parameters.Add(sqlParameter);
                List<SnapshottedTable> snapshots = new List<SnapshottedTable>();
                using (DbDataReader reader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false))
                {
                    while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
                    {
                        snapshots.Add(new SnapshottedTable()
                        {
                            SnapshotId = reader.GetString(reader.GetOrdinal("SnapshotId")),
                            Schema = "Snapshots",
                            TableName = reader.GetString(reader.GetOrdinal("TableName"))
                        });
                    }
                    reader.Close();
                }
                return snapshots;
            }
        }

        private static async Task DeleteSnapshotTables(DbTransaction transaction, IEnumerable<SnapshottedTable> snapshots, CancellationToken cancellationToken)
        {
            // All names go into one DROP statement; IF EXISTS lets the drop succeed when a table
            // is already gone, so the index rows are still removed afterwards.
            string snapshottedTables = snapshots.Select(SnapshotTableName).Join(",");
            using (DbCommand command = transaction.Connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = "DROP TABLE IF EXISTS " + snapshottedTables;
                await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        private static string SnapshotTableName(SnapshottedTable snapshot)
        {
            // Used both for SELECT INTO and for DROP, so created and dropped table names are
            // formatted the same way.
            return FormatIdentifier(snapshot.Schema) + "." + FormatIdentifier(snapshot.TableName);
        }

        private static async Task DeleteSnapshots(DbTransaction transaction, IEnumerable<SnapshottedTable> snapshots, CancellationToken cancellationToken)
        {
            using (DbCommand command = transaction.Connection.CreateCommand())
            {
                command.Transaction = transaction;
                // Ids are sent as one comma-joined parameter and split on the server, so one
                // statement handles any number of snapshots; COLLATE DATABASE_DEFAULT puts the
                // column and the split values under the same collation for the IN comparison.
                command.CommandText = "\r\nDELETE \r\nFROM   [Snapshots].[" + SnapshotIndex + "]\r\nWHERE  SnapshotId COLLATE DATABASE_DEFAULT IN (SELECT value FROM STRING_SPLIT(@snapshotIds, ','))";
                command.Parameters.Add((object)new SqlParameter()
                {
                    ParameterName = "@snapshotIds",
                    Value = snapshots.Select(s => s.SnapshotId).Join(",")
                });
                await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        // Name of the index table inside the Snapshots schema, used by every query in this class.
        public static readonly string SnapshotIndex = "Index";
        // Name of the numbering column that SnapshotTable adds to each snapshot table.
        public static readonly string OrderingColumn = "__RowNumber";
        private ODataQueryTimeoutSeconds _timeout;
    }
}
