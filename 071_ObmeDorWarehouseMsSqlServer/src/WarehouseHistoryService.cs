/*
 * Generates and runs SQL Server statements that keep a revisioned history table in step with a
 * source query. Each key gets numbered revisions whose RevisionStart and RevisionEnd hold the
 * @processTime of the run that opened or closed them, and a NULL end marks the open revision.
 * Materialize does a full comparison, MaterializeUpdates a watermark-limited incremental pass, the
 * two ChangeTracking methods return the same kind of statements unexecuted, and Backfill fills
 * newly added columns in older revisions. Private builders share the escaped key and tracked
 * column lists. Executed batches are wrapped in one transaction, and statements that use
 * @processTime are run or returned with the matching parameter.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class WarehouseHistoryService : IWarehouseHistoryService
    {
        private readonly IDatabaseQueryExecutor _queryExecutor;
        private readonly IQuerySqlGenerator _sqlGenerator;

        public WarehouseHistoryService(IDatabaseQueryExecutor queryExecutor, IQuerySqlGenerator sqlGenerator)
        {
            _queryExecutor = queryExecutor;
            _sqlGenerator = sqlGenerator;
        }

        public long Materialize(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
        {
            // The three statements run in this order inside one transaction. New revisions are
            // inserted first, so UpdateStatement afterwards finds keys with two open revisions and
            // closes the older one. Closing removed keys does not conflict with the insert,
            // because a key absent from the source gets no new row.
            var sql = @"
{0};
{1};
{2};";
            sql = string.Format(sql, 
                InsertStatement(historyTable, schema, fromSql), 
                SourceDataRemovedStatement(historyTable, schema, fromSql),
                UpdateStatement(historyTable, schema));
            sql = MsSqlTransactionGenerationHelper.WrapQueryInTransaction(sql);

            // One processTime parameter feeds @processTime in all three statements, so rows opened
            // and closed in the same run share one timestamp.
            return _queryExecutor.ExecuteNonQuery(sql, logger, null, cancellationToken, ProcessTimeParameter(timestamp));
        }

        /// <summary>
        /// Returns only the insert, with no statement that closes revisions, plus the processTime
        /// parameter the caller must bind when executing it; nothing is run here.
        /// </summary>
        public ValueTuple<IEnumerable<IModifySql>, IEnumerable<SqlParameter>> ChangeTrackingMaterializeAll(ITableId resultTable, HistoryTableSchema schema, QSelect sourceTable, WarehouseTimeStamp timestamp)
        {
            return (new List<IModifySql>() {
                new QTextQuery(InsertNewRevisions(resultTable, schema, sourceTable))
                }, new List<SqlParameter>(){ProcessTimeParameter(timestamp)});
        }

        public ValueTuple<IEnumerable<IModifySql>, IEnumerable<SqlParameter>> ChangeTrackingMaterializeUpdates(ITableId resultTable, HistoryTableSchema schema, ITableId sourceTable, WarehouseTimeStamp timestamp)
        {
            var querySource = new QSelect(sourceTable);
            return (new List<IModifySql>() {
                new QTextQuery(UpdateStaleRevisions(resultTable, schema, querySource)),
                new QTextQuery(InsertNewRevisions(resultTable, schema, querySource))
                }, new List<SqlParameter>() { ProcessTimeParameter(timestamp) });
        }

        /// <summary>
        /// Incremental load that takes the latest RevisionStart as a watermark. Only source rows
        /// whose Pelvazo_Timestamp is later than that watermark are considered. Nothing here closes
        /// revisions for removed source rows.
        /// </summary>
        public long MaterializeUpdates(ITableId historyTableId, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
        {
            var historyTable = _sqlGenerator.GenerateSql(historyTableId);
            var revisionStartColumn = _sqlGenerator.GenerateSql(schema.RevisionStart.Name);

            // MAX over an empty history table yields NULL, which selects the else branch.
            var watermark = _queryExecutor.ExecuteScalar<DateTime?>(
                $"SELECT MAX({revisionStartColumn}) FROM {historyTable}",
                logger, cancellationToken);

            if (watermark.HasValue)
            {
                // The constraint is added to fromSql before either statement text is generated, so
                // both the update and the insert read only rows newer than the watermark.
                fromSql.AddConstraint(new QTwoExpressionConstraint(
                    new QColumn("Pelvazo_Timestamp"),
                    ConstraintOperator.Greater,
                    QLiteral.Constant(WarehouseTimeStamp.FromDbDateTime(watermark.Value).ToDateTimeUtc())));

                var sql = @"
{0};
{1};";
                sql = string.Format(sql,
                                                        UpdateStaleRevisions(historyTableId, schema, fromSql),
                                                        InsertNewRevisions(historyTableId, schema, fromSql));
                sql = MsSqlTransactionGenerationHelper.WrapQueryInTransaction(sql);

                return _queryExecutor.ExecuteNonQuery(sql, logger, null, cancellationToken, ProcessTimeParameter(timestamp));
            }
            else
            {
                // With no history yet there is nothing to close, so only the insert runs and every
                // source row becomes revision 1.
                var sql = "{0};";
                sql = string.Format(sql, InsertNewRevisions(historyTableId, schema, fromSql));
                sql = MsSqlTransactionGenerationHelper.WrapQueryInTransaction(sql);

                return _queryExecutor.ExecuteNonQuery(sql, logger, null, cancellationToken, ProcessTimeParameter(timestamp));
            }            
        }

        public long Backfill(ITableId historyTableId, HistoryTableSchema schema, IEnumerable<WarehouseTableColumn> newColumns, ILogger logger, CancellationToken cancellationToken)
        {
            var historyTable = _sqlGenerator.GenerateSql(historyTableId);
            var keys = string.Join(", ", Escaped(schema.Keys));
            var revision = _sqlGenerator.GenerateSql(schema.Revision.Name);

            // Builds the MERGE for one already-escaped column, matching on keys plus revision so
            // each row is updated in place. A row that already holds a value gets that same value
            // back, because a non-null value starts its own partition and comes first in it.
            string BackfillColumn(string column)
            {
                string KeysAreEqual(string table, string otherTable)
                {
                    return string.Join(" AND ", Escaped(schema.Keys).Select(key => $"{table}.{key} = {otherTable}.{key}"));
                }

                // ValuePartitions counts non-null values scanning from the newest revision down.
                // Rows that share a count form a run that begins at a non-null value, and
                // first_value copies that value down the run. For example, revisions 3,2,1 with
                // values null,'x',null get counts 0,1,1, so revision 1 receives 'x'. The WHERE
                // skips partition 0, so every run is filled and only rows newer than the latest
                // non-null value stay untouched.
                return $@"
MERGE INTO {historyTable} AS TARGET
USING (SELECT {keys}, {revision}, first_value({column}) over(partition by {keys}, ValuePartitions order by {revision} desc RANGE UNBOUNDED PRECEDING) as BackfillValue
    FROM (
        SELECT {keys}, {revision}, {column}, SUM(IIF({column} is null, 0, 1)) over (partition by {keys} order by {revision} desc) as ValuePartitions
        FROM {historyTable}
    ) T
    WHERE ValuePartitions > 0) AS SOURCE 
ON {KeysAreEqual("TARGET", "SOURCE")} AND TARGET.{revision} = SOURCE.{revision}
WHEN MATCHED THEN   
    UPDATE SET {column} = SOURCE.BackfillValue;";
            }

            // One MERGE per new column, joined by newlines and run in a single transaction; no
            // statement references @processTime, so no parameter is passed.
            var sql = string.Join("\n", Escaped(newColumns).Select(BackfillColumn));

            return _queryExecutor.ExecuteNonQuery(MsSqlTransactionGenerationHelper.WrapQueryInTransaction(sql), logger, null, cancellationToken);
        }

        #region SQL generation
        private string InsertStatement(ITableId historyTableId, HistoryTableSchema schema, IQuerySql fromSql)
        {
            string KeysAreEqual(string table, string otherTable)
            {
                return string.Join(" AND ", (Escaped(schema.Keys).Select(key => $"{table}.{key} = {otherTable}.{key}")));
            }

            // Appending 1=0 keeps the OR chain valid when no columns are tracked; the test is then
            // false, so only new or reopened keys qualify.
            string TrackedColumnsChanged(string table, string otherTable)
            {
                // Wrapped ColumnsNotEqual to account for NULLs and prevent adding duplicate changes
                return string.Join(" OR ", Escaped(schema.TrackedColumns).Select(col => ColumnsNotEqual($"{table}.{col}", $"{otherTable}.{col}")).Append("1=0"));
            }

            string SelectKeys(string table)
            {
                return string.Join(", ", Escaped(schema.Keys).Select(key => $"{table}.{key}"));
            }

            string SelectKeysAndTrackedColumns(string table)
            {
                return string.Join(", ", Escaped(schema.Keys.Concat(schema.TrackedColumns)).Select(col => $"{table}.{col}"));
            }
            var columns = Escaped(schema.Keys
                .Concat(schema.TrackedColumns)
                .Append(schema.Revision)
                .Append(schema.RevisionStart)
                .Append(schema.RevisionEnd));
        
            var table = _sqlGenerator.GenerateSql(historyTableId);
            var revisionEnd = _sqlGenerator.GenerateSql(schema.RevisionEnd.Name);
            var revision = _sqlGenerator.GenerateSql(schema.Revision.Name);
            // Escaped like a column name and used as the alias for the per-key maximum revision,
            // placeholder {9} below.
            var lastRev = _sqlGenerator.GenerateSql("LastRevisionId ce5158fa166947d485d71357f3ba09f9");
            
            var sql = @"
INSERT INTO {0} ({1})
SELECT 
    {2},
    CASE 
        WHEN HISTORY.{9} IS NULL THEN 1
        WHEN HISTORY.{9} IS NOT NULL THEN HISTORY.{9} + 1
    END,
    @processTime,
    NULL
FROM ({4}) AS SOURCE
LEFT OUTER JOIN (
    SELECT {5}, [H_Inner].{9}, HISTORY.{10}
    FROM {0} HISTORY
    INNER JOIN(
        SELECT {6}, MAX([H_GroupBy].{3}) AS {9}
        FROM {0} [H_GroupBy]
        GROUP BY {6}) [H_Inner]
    ON {7} 
        AND [H_Inner].{9} = HISTORY.{3}) HISTORY
ON {8}
WHERE (HISTORY.{9} IS NULL)
    OR (HISTORY.{10} IS NOT NULL) 
    OR ({11})";

            // Placeholders: {0} table, {1} insert column list, {2} and {5} keys plus tracked
            // columns of SOURCE and HISTORY, {3} revision, {4} source query, {6} grouping keys,
            // {7} and {8} key joins, {9} latest-revision alias, {10} RevisionEnd, {11} change
            // test.
            return string.Format(sql, table, string.Join(", ", columns), SelectKeysAndTrackedColumns("SOURCE"), revision, fromSql.GenerateSelectSourceSql(_sqlGenerator), SelectKeysAndTrackedColumns("HISTORY"), SelectKeys("[H_GroupBy]"), KeysAreEqual("[H_Inner]", "HISTORY"), KeysAreEqual("SOURCE", "HISTORY"), lastRev, revisionEnd, TrackedColumnsChanged("SOURCE", "HISTORY"));
        }

        /// <summary>
        /// A plain &lt;&gt; is unknown when one side is NULL, so the two NULLIF terms make that
        /// case count as a change. For a = 5 and b = NULL, NULLIF(5, NULL) is 5 and the test is
        /// true; when both are NULL every term is NULL or unknown, so no change is reported.
        /// </summary>
        private static string ColumnsNotEqual(string a, string b)
        {
            return $"{a} <> {b} OR NULLIF({a}, {b}) IS NOT NULL OR NULLIF({b}, {a}) IS NOT NULL";
        }

        private string SourceDataRemovedStatement(ITableId historyTableId, HistoryTableSchema schema, IQuerySql fromSql)
        {
            string KeysAreEqual(string table, string otherTable)
            {
                return string.Join(" AND ", (Escaped(schema.Keys).Select(key => $"{table}.{key} = {otherTable}.{key}")));
            }

            string KeysAreNull(string table)
            {
                return string.Join(" AND ", (Escaped(schema.Keys).Select(key => $"{table}.{key} IS NULL")));
            }

            var table = _sqlGenerator.GenerateSql(historyTableId);
            var revisionEnd = _sqlGenerator.GenerateSql(schema.RevisionEnd.Name);

            var sql = @"
UPDATE TARGET
SET TARGET.{2} = @processTime
FROM {0} TARGET
    LEFT OUTER JOIN ({1}) AS SOURCE 
    ON ({3})
WHERE {4} AND TARGET.{2} IS NULL";

            sql = string.Format(sql, table, fromSql.GenerateSelectSourceSql(_sqlGenerator), revisionEnd, KeysAreEqual("TARGET", "SOURCE"), KeysAreNull("SOURCE"));

            return sql;
        }

        private string UpdateStatement(ITableId historyTableId, HistoryTableSchema schema)
        {
            string KeysAreEqual(string table, string otherTable)
            {
                return string.Join(" AND ", Escaped(schema.Keys).Select(key => $"{table}.{key} = {otherTable}.{key}"));
            }

            var table = _sqlGenerator.GenerateSql(historyTableId);
            var keys = string.Join(", ", Escaped(schema.Keys));
            var revision = _sqlGenerator.GenerateSql(schema.Revision.Name);
            var revisionEnd = _sqlGenerator.GenerateSql(schema.RevisionEnd.Name);

            var sql = @"
UPDATE TARGET
SET TARGET.{4} = @processTime
FROM {0} TARGET
INNER JOIN
   (
      SELECT {1}, MIN({2}) AS {2}
      FROM {0}
      WHERE {4} IS NULL
      GROUP BY {1}
      HAVING COUNT(*) > 1
   ) AS SOURCE
ON TARGET.{2} = SOURCE.{2} AND {3}";

            sql = string.Format(sql, table, keys, revision, KeysAreEqual("TARGET", "SOURCE"), revisionEnd);

            return sql;
        }

        /// <summary>
        /// Closes the open revision of every key whose source row differs in a tracked column. The
        /// inner join leaves keys missing from the source untouched, and the appended 1=0 makes the
        /// test false when no columns are tracked.
        /// </summary>
        private string UpdateStaleRevisions(ITableId historyTableId, HistoryTableSchema schema, QSelect fromSql)
        {
            string KeysAreEqual(string table, string otherTable)
            {
                return string.Join(" AND ", Escaped(schema.Keys).Select(key => $"{table}.{key} = {otherTable}.{key}"));
            }

            string TrackedColumnsChanged(string table, string otherTable)
            {
                return string.Join(" OR ", Escaped(schema.TrackedColumns).Select(col => ColumnsNotEqual($"{table}.{col}", $"{otherTable}.{col}")).Append("1=0"));
            }

            var table = _sqlGenerator.GenerateSql(historyTableId);
            var revisionEnd = _sqlGenerator.GenerateSql(schema.RevisionEnd.Name);

            return $"UPDATE TARGET" +
                $"\r\nSET TARGET.{revisionEnd} = @processTime" +
                $"\r\nFROM {table} TARGET" +
                $"\r\nINNER JOIN ({fromSql.GenerateSelectSourceSql(_sqlGenerator)}) AS SOURCE " +
                $"\r\nON ({KeysAreEqual("TARGET", "SOURCE")})" +
                $"\r\nWHERE TARGET.{revisionEnd} IS NULL" +
                $"\r\n    AND ({TrackedColumnsChanged("TARGET", "SOURCE")})";
        }

        private string InsertNewRevisions(ITableId historyTableId, HistoryTableSchema schema, IQuerySql fromSql)
        {
            string KeysAreEqual(string table, string otherTable)
            {
                return string.Join(" AND ", (Escaped(schema.Keys).Select(key => $"{table}.{key} = {otherTable}.{key}")));
            }

            string SelectKeysAndTrackedColumns(string table)
            {
                return string.Join(", ", Escaped(schema.Keys.Concat(schema.TrackedColumns)).Select(col => $"{table}.{col}"));
            }
            var columns = Escaped(schema.Keys
                .Concat(schema.TrackedColumns)
                .Append(schema.Revision)
                .Append(schema.RevisionStart)
                .Append(schema.RevisionEnd));

            var table = _sqlGenerator.GenerateSql(historyTableId);
            var revision = _sqlGenerator.GenerateSql(schema.Revision.Name);
            var revisionEnd = _sqlGenerator.GenerateSql(schema.RevisionEnd.Name);

            var sql = @"INSERT INTO {0} ({1})
SELECT
    {2},
    CASE 
        WHEN HISTORY.{3} IS NULL THEN 1
        WHEN HISTORY.{3} IS NOT NULL THEN HISTORY.{3} + 1
    END,
    @processTime,
    NULL
FROM ({4}) AS SOURCE
LEFT OUTER JOIN {0} HISTORY
ON ({5})
WHERE HISTORY.{6} = @processTime
   OR HISTORY.{3} IS NULL
   OR (HISTORY.{6} IS NOT NULL AND HISTORY.{3} = (SELECT MAX([H_Max].{3}) FROM {0} [H_Max] WHERE {7}))";

            return string.Format(sql, table, string.Join(", ", columns), SelectKeysAndTrackedColumns("SOURCE"), revision, fromSql.GenerateSelectSourceSql(_sqlGenerator), KeysAreEqual("SOURCE", "HISTORY"), revisionEnd, KeysAreEqual("[H_Max]", "HISTORY"));
        }
        #endregion

        private static SqlParameter ProcessTimeParameter(WarehouseTimeStamp timestamp)
        {
            return new SqlParameter("processTime", timestamp.ToDateTimeUtc());
        }

        /// <summary>
        /// Maps columns to their names as escaped by the SQL generator; every key and column list
        /// here goes through it.
        /// </summary>
        private IEnumerable<string> Escaped(IEnumerable<WarehouseTableColumn> columns)
        {
            return columns.Select(c => c.Name).Select(_sqlGenerator.GenerateSql);
        }
    }
}
