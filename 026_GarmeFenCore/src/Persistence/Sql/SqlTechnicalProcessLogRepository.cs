/*
 * Stores, reads and prunes technical process log rows, using a data context fetched from the
 * connector for each call. Add and DeleteOlderThan log and swallow any failure, so callers never
 * see an exception from them, while ForTask and DeleteOldTasks let exceptions pass. Times go in as
 * UTC and come back with an offset of zero.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Serilog;

namespace GarmeFen.Core.Persistence.Sql
{
	/// <summary>
	/// The technical process log (dbo.TechnicalProcessLog) in the portal database, kept like the simple progress log
	/// (SqlSimpleProgressLogRepository). The table's Timestamp carries no offset: events are stored in UTC.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ITechnicalProcessLogRepository) })]
	public class SqlTechnicalProcessLogRepository : ITechnicalProcessLogRepository
	{
		private readonly ZentaRelConnector _zentaRelConnector;
		// ExecuteCommand turns the placeholders into command parameters: {0} caps how many rows
		// one call deletes, and {1} is the day count subtracted from the current UTC time.
		private const string DeleteSql = "DELETE TOP ({0}) FROM [dbo].[TechnicalProcessLog] WHERE [Timestamp] <= DATEADD(d, -({1}), getutcdate())";
		// The model's earlier runs: every row of the resource but those of its latest task (the run that cleans up).
		private const string DeleteOldTasksSql = "DELETE FROM [dbo].[TechnicalProcessLog] WHERE [ResourceId] = {0} AND [TaskId] <> "
		                                         + "(SELECT TOP 1 [TaskId] FROM [dbo].[TechnicalProcessLog] WHERE [ResourceId] = {0} ORDER BY [Timestamp] DESC)";

		public SqlTechnicalProcessLogRepository(ZentaRelConnector zentaRelConnector)
		{
			_zentaRelConnector = zentaRelConnector ?? throw new ArgumentNullException(nameof(zentaRelConnector));
		}

		public void Add(TechnicalProcessRecord record)
		{
			try
			{
				using var context = _zentaRelConnector.FetchContext();
				// Timestamp keeps the UTC clock time of the record's offset; for example, 10:00 at
				// +02:00 is stored as 08:00.
				context.TechnicalProcessLogs.InsertOnSubmit(new TechnicalProcessLog
				{
					Id = record.TechnicalProcessId,
					TaskId = record.TaskId,
					Timestamp = record.DateTimeCreated.UtcDateTime,
					LogEventJson = record.LogMessage,
					ResourceId = record.ModelId
				});
				context.SubmitChanges();
			}
			catch (Exception e)
			{
				// The failure goes only to the log, tagged with the task id, and the record is not
				// stored.
				Log.ForContext("taskId", record.TaskId).Warning(e, "Error adding TechnicalProcessLog");
			}
		}

		public TechnicalProcessRecords ForTask(TaskId taskId)
		{
			using var context = _zentaRelConnector.FetchContext();
			Guid id = taskId;
			// AsEnumerable splits the query: the TaskId filter runs in SQL and the constructors
			// run in memory. The stored time is marked UTC so that the DateTimeOffset gets offset
			// zero.
			var records = context.TechnicalProcessLogs.Where(l => l.TaskId == id).AsEnumerable()
				.Select(r => new TechnicalProcessRecord(new MessageId(r.Id), new TaskId(r.TaskId),
					new DateTimeOffset(DateTime.SpecifyKind(r.Timestamp, DateTimeKind.Utc)), r.LogEventJson, r.ResourceId))
				.ToList();
			return new TechnicalProcessRecords(taskId, records);
		}

		public int DeleteOlderThan(int technicalProcessLogAgeDays, int batchSize)
		{
			try
			{
				using var context = _zentaRelConnector.FetchContext();
				// Adds one day to the age asked for: an age of 30 deletes at most batchSize rows
				// timestamped on or before 31 days ago. Returns the number of rows deleted, or 0
				// after a failure.
				return context.ExecuteCommand(DeleteSql, batchSize, technicalProcessLogAgeDays + 1);
			}
			catch (Exception e)
			{
				Log.Warning(e, "Error deleting TechnicalProcessLogs");
				return 0;
			}
		}

		public int DeleteOldTasks(Guid resourceId)
		{
			using var context = _zentaRelConnector.FetchContext();
			// Returns the number of rows deleted. When the resource has no rows, the subquery
			// yields NULL, the <> test is never true and nothing is deleted.
			return context.ExecuteCommand(DeleteOldTasksSql, resourceId);
		}
	}
}
