using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace GarmeFen.Core.Persistence.Sql
{
	/// <summary>
	/// One technical log event of a model process task: the rendered Serilog event (JSON) and when it was made.
	/// The writer names them DateTimeCreated/LogMessage, the readers Timestamp/LogEventJson.
	/// </summary>
	public class TechnicalProcessRecord
	{
		public TechnicalProcessRecord(MessageId technicalProcessId, TaskId taskId, DateTimeOffset dateTimeCreated, string logMessage, Guid modelId)
		{
			TechnicalProcessId = technicalProcessId;
			TaskId = taskId;
			DateTimeCreated = dateTimeCreated;
			LogMessage = logMessage;
			ModelId = modelId;
		}

		public MessageId TechnicalProcessId { get; }
		public TaskId TaskId { get; }
		public DateTimeOffset DateTimeCreated { get; }
		public string LogMessage { get; }
		public Guid ModelId { get; }

		public DateTimeOffset Timestamp => DateTimeCreated;
		public string LogEventJson => LogMessage;
	}

	/// <summary>The technical log events of one task.</summary>
	public class TechnicalProcessRecords
	{
		public TechnicalProcessRecords(TaskId taskId, IReadOnlyList<TechnicalProcessRecord> records)
		{
			TaskId = taskId;
			Records = records;
		}

		public TaskId TaskId { get; }
		public IReadOnlyList<TechnicalProcessRecord> Records { get; }
	}
}
