/*
 * Writes, reads and purges per-task progress log rows in the SimpleLog table. Add and
 * DeleteOlderThan catch every exception and only log a warning, so callers see no failures from
 * them, while errors in ForTask reach the caller. ForTask wraps one task's rows in a SimpleRecords
 * result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Reflection;

namespace GarmeFen.Core.Persistence.Sql
{
	[SingleInstance(As = new[] { typeof(ISimpleProgressLogRepository) })]
	public class SqlSimpleProgressLogRepository : ISimpleProgressLogRepository
	{
		private readonly ZentaRelConnector _zentaRelConnector;
		// ExecuteCommand turns {0} and {1} into query parameters, and {0} caps how many rows one
		// call deletes.
		private const string DeleteSql = "DELETE TOP ({0}) FROM [dbo].[SimpleLog] WHERE [Timestamp] <= DATEADD(d, -({1}), getdate())";

		public SqlSimpleProgressLogRepository(ZentaRelConnector zentaRelConnector)
		{
			_zentaRelConnector = zentaRelConnector ?? throw new ArgumentNullException(nameof(zentaRelConnector));
		}

		public void Add(SimpleRecord record)
		{
			try
			{
				using var context = _zentaRelConnector.FetchContext();
				context.SimpleLogs.InsertOnSubmit(new SimpleLog
				{
					TaskId = record.TaskId,
					Attempt = record.Attempt,
					Timestamp = record.Timestamp,
					FullSnapshot = record.FullSnapshot,
					GeneratedLogMessage = record.GeneratedLogMessage
				});
				context.SubmitChanges();
			}
			catch (Exception e)
			{
				Log.ForContext("taskId", record.TaskId)
					.ForContext("attempt", record.Attempt)
					.Warning(e, "Error adding SimpleLog");
			}
		}	

		public SimpleRecords ForTask(Guid taskId)
		{
			using var context = _zentaRelConnector.FetchContext();
			// No ordering is applied, and a task without rows yields an empty list, not null.
			var records = context.SimpleLogs.Where(l => l.TaskId == taskId).AsEnumerable().Select(r =>
			{
			    return new SimpleRecord(
			        taskId: r.TaskId,
			        attempt: r.Attempt,
			        timestamp: r.Timestamp,
			        fullSnapshot: r.FullSnapshot, generatedLogMessage: r.GeneratedLogMessage
			    );
			}).ToList();
			return new SimpleRecords(taskId, records);
		}

		/// <summary>
		/// Deletes SimpleLogs older than the specified number of days
		/// </summary>
		public int DeleteOlderThan(int taskLogAgeDays, int batchSize)
		{
			try
			{
				using var context = _zentaRelConnector.FetchContext();
				// One day is added to the age, so with taskLogAgeDays 30 only rows at or before
				// now minus 31 days are deleted. Each call removes at most batchSize rows and
				// returns the number deleted.
				var result = context.ExecuteCommand(DeleteSql, batchSize, taskLogAgeDays + 1);
				return result;
			}
			catch (Exception e)
			{
				Log.Warning(e, "Error deleting SimpleLogs");
				// A call with nothing left to delete also returns zero, so the caller cannot tell
				// that case from a failure.
				return 0;
			}
		}
	}
	
	public class SimpleRecords
	{
		public SimpleRecords(Guid taskId, IReadOnlyList<SimpleRecord> records)
		{
			Records = records ?? throw new ArgumentNullException(nameof(records));
			TaskId = taskId;
		}

		public Guid TaskId { get; }
		public System.Collections.Generic.IReadOnlyList<SimpleRecord> Records { get; }
	}
}
