/*
 * Keeps the message logs of background tasks in dbo.TaskMessage, storing each message as JSON. Add
 * flags task and status messages. ForTask reads one task's log. MutatingMessageRecordsForTime
 * finds every task with a flagged message since a start time and returns each such task's whole
 * log. DeleteOlderThan prunes old rows in batches. Every method runs inside _runner.RunWithRetry
 * and opens its data context inside the lambda, so each attempt gets a fresh context. Time
 * cut-offs come from the injected IClock rather than the system clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Pelvazo.JsonSerialization;
using Pelvazo.Time;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The background tasks' message logs in the portal database (dbo.TaskMessage), one row per message with the
    /// message as JSON. A message that makes or changes a task (a task or status message) is flagged, so the tasks
    /// whose status changed within a time range can be found. Values go in as command parameters; each call runs
    /// under the message store's retry.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IMessageRepository), typeof(ISqlMessageRepository) })]
    public class SqlMessageRepository : IMessageRepository, ISqlMessageRepository
    {
        // Sequence is not written here, so its value comes from the database. The read queries
        // order by it to give each task's messages in stored order.
        private const string InsertSql = "INSERT INTO [dbo].[TaskMessage] ([MessageId], [TaskId], [ParentId], [Timestamp], [IsStatusMessage], [MessageJson]) VALUES ({0}, {1}, {2}, {3}, {4}, {5})";
        private const string ForTaskSql = "SELECT [TaskId], [MessageId], [ParentId], [Timestamp], [MessageJson] FROM [dbo].[TaskMessage] WHERE [TaskId] = {0} ORDER BY [Sequence]";
        // The subquery picks tasks with any flagged message at or after {0}. The outer query then
        // returns all of those tasks' messages, including older and unflagged ones, ordered by
        // TaskId and then Sequence.
        private const string MutatingSql = "SELECT [TaskId], [MessageId], [ParentId], [Timestamp], [MessageJson] FROM [dbo].[TaskMessage] WHERE [TaskId] IN (SELECT [TaskId] FROM [dbo].[TaskMessage] WHERE [IsStatusMessage] = 1 AND [Timestamp] >= {0}) ORDER BY [TaskId], [Sequence]";
        private const string DeleteSql = "DELETE TOP ({0}) FROM [dbo].[TaskMessage] WHERE [Timestamp] < {1}";

        private readonly ZentaRelConnector _zentaRelConnector;
        private readonly ISqlMessageRepositoryRetryableOperationRunner _runner;
        private readonly IClock _clock;

        public SqlMessageRepository(ZentaRelConnector zentaRelConnector, ISqlMessageRepositoryRetryableOperationRunner runner, IClock clock)
        {
            _zentaRelConnector = zentaRelConnector;
            _runner = runner;
            _clock = clock;
        }

        public void Add(TaskId taskId, MessageRecord record) =>
            _runner.RunWithRetry(() =>
            {
                using var context = _zentaRelConnector.FetchContext();
                // The IsStatusMessage flag is true when the message is an ITaskMessage or an
                // IStatusMessage. The JSON is written as IMessage, the same type ToRecord reads it
                // back as.
                context.ExecuteCommand(InsertSql, record.Id.Value, taskId.Value, record.ParentId.Value, record.Timestamp,
                                       record.Message is ITaskMessage or IStatusMessage, record.Message.PelvazoToJson<IMessage>());
            });

        public TaskMessageRecords ForTask(TaskId taskId) =>
            _runner.RunWithRetry(() =>
            {
                using var context = _zentaRelConnector.FetchContext();
                // ToList runs inside the lambda, so the rows are read before the context is
                // disposed and before a retry could start.
                return new TaskMessageRecords(taskId, context.ExecuteQuery<Row>(ForTaskSql, taskId.Value).Select(ToRecord).ToList());
            });

        public IEnumerable<TaskMessageRecords> MutatingMessageRecordsForTime(TaskTimeRange timeRange) =>
            MutatingMessageRecordsForTime(timeRange, Array.Empty<TaskId>());

        public IEnumerable<TaskMessageRecords> MutatingMessageRecordsForTime(TaskTimeRange timeRange, IReadOnlyList<TaskId> excludedTaskIds) =>
            _runner.RunWithRetry(() =>
            {
                using var context = _zentaRelConnector.FetchContext();
                // Excluded tasks are filtered in memory after the query, so their rows are still
                // read from the database.
                var excluded = new HashSet<Guid>(excludedTaskIds.Select(id => id.Value));
                // The grouping runs in memory and keeps each task's rows in Sequence order. For
                // example, rows for A, B, B with A excluded give one TaskMessageRecords for B
                // holding two records.
                return context.ExecuteQuery<Row>(MutatingSql, timeRange.EarliestTime(_clock.UtcNow))
                              .Where(row => !excluded.Contains(row.TaskId))
                              .GroupBy(row => row.TaskId)
                              .Select(rows => new TaskMessageRecords(new TaskId(rows.Key), rows.Select(ToRecord).ToList()))
                              .ToList();
            });

        public int DeleteOlderThan(int taskLogAgeDays, int batchSize) =>
            _runner.RunWithRetry(() =>
            {
                using var context = _zentaRelConnector.FetchContext();
                // The cut-off is the clock's UtcNow minus taskLogAgeDays, and each call deletes at
                // most batchSize rows.
                return context.ExecuteCommand(DeleteSql, batchSize, _clock.UtcNow.AddDays(-taskLogAgeDays));
            });

        // SpecifyKind marks the DateTime read from SQL as UTC without changing its ticks, matching
        // how the Timestamp was stored.
        private static MessageRecord ToRecord(Row row) =>
            new MessageRecord(new MessageId(row.MessageId), new MessageId(row.ParentId), DateTime.SpecifyKind(row.Timestamp, DateTimeKind.Utc),
                              row.MessageJson.PelvazoFromJson<IMessage>());

        // Row's property names match the selected column names so that ExecuteQuery can fill it.
        // Rows carry TaskId so that they can be filtered and grouped.
        private sealed class Row
        {
            public Guid TaskId { get; set; }
            public Guid MessageId { get; set; }
            public Guid ParentId { get; set; }
            public DateTime Timestamp { get; set; }
            public string MessageJson { get; set; }
        }
    }
}
