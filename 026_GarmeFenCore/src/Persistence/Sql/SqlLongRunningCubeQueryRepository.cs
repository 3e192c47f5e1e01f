/*
 * Records cube queries that ran long, one row per record in dbo.LongRunningCubeQuery, with a fresh
 * data context per call. SetLongRunningQuery inserts a row. LongRunningQueriesSince reads the rows
 * recorded in the last N days, ordered by RecordedAtUtc. It maps them through the private Row
 * class into LongRunningQueryRecord objects. DeleteOlderThan prunes rows older than a cut-off, at
 * most batchSize per call, and returns the number deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The cube queries that ran long, one row per query in the portal database (dbo.LongRunningCubeQuery), listed by
    /// age and pruned in batches (PersistenceCleaner). Values go in as command parameters.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILongRunningCubeQueryRepository) })]
    public class SqlLongRunningCubeQueryRepository : ILongRunningCubeQueryRepository
    {
        // The six VALUES slots take the arguments in the order SetLongRunningQuery passes them, so
        // the column list and that call must change together.
        private const string InsertSql = "INSERT INTO [dbo].[LongRunningCubeQuery] ([ResourceId], [ResourceLastModifiedUtc], [ResourceName], [ResourceType], [ElapsedSeconds], [RecordedAtUtc]) VALUES ({0}, {1}, {2}, {3}, {4}, {5})";
        private const string SelectSql = "SELECT [ResourceId], [ResourceLastModifiedUtc], [ResourceName], [ResourceType], [ElapsedSeconds], [RecordedAtUtc] FROM [dbo].[LongRunningCubeQuery] WHERE [RecordedAtUtc] >= {0} ORDER BY [RecordedAtUtc]";
        // The age test is on RecordedAtUtc, the time the record was written, not on
        // ResourceLastModifiedUtc.
        private const string DeleteSql = "DELETE TOP ({0}) FROM [dbo].[LongRunningCubeQuery] WHERE [RecordedAtUtc] < {1}";

        private readonly ZentaRelConnector _zentaRelConnector;

        public SqlLongRunningCubeQueryRepository(ZentaRelConnector zentaRelConnector)
        {
            _zentaRelConnector = zentaRelConnector;
        }

        public IReadOnlyList<LongRunningQueryRecord> LongRunningQueriesSince(int daysAgo)
        {
            using var context = _zentaRelConnector.FetchContext();
            // The cut-off is DateTime.UtcNow minus daysAgo and inclusive, so daysAgo 0 returns
            // only rows stamped at or after this moment. The query fills Row objects, which are
            // copied into records, and ToList finishes the read before the context is disposed.
            return context.ExecuteQuery<Row>(SelectSql, DateTime.UtcNow.AddDays(-daysAgo))
                          .Select(row => new LongRunningQueryRecord(row.ResourceId, row.ResourceLastModifiedUtc, row.ResourceName,
                                                                    row.ResourceType, row.ElapsedSeconds, row.RecordedAtUtc))
                          .ToList();
        }

        public void SetLongRunningQuery(LongRunningQueryRecord record)
        {
            using var context = _zentaRelConnector.FetchContext();
            // Each call adds a new row. Nothing here replaces an earlier record for the same
            // ResourceId.
            context.ExecuteCommand(InsertSql, record.ResourceId, record.ResourceLastModifiedUtc, record.ResourceName,
                                   record.ResourceType, record.ElapsedSeconds, record.RecordedAtUtc);
        }

        public int DeleteOlderThan(int daysOld, int batchSize)
        {
            using var context = _zentaRelConnector.FetchContext();
            // Returns the number of rows deleted, which is at most batchSize.
            return context.ExecuteCommand(DeleteSql, batchSize, DateTime.UtcNow.AddDays(-daysOld));
        }

        // Row's property names match the selected column names, which is how ExecuteQuery fills
        // it. Renaming either side breaks the mapping.
        private sealed class Row
        {
            public Guid ResourceId { get; set; }
            public DateTime ResourceLastModifiedUtc { get; set; }
            public string ResourceName { get; set; }
            public string ResourceType { get; set; }
            public int ElapsedSeconds { get; set; }
            public DateTime RecordedAtUtc { get; set; }
        }
    }
}
