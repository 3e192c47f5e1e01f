using System;

namespace GarmeFen.Core.Persistence.Sql
{
	/// <summary>
	/// One attempt's progress log of a task: the final progress snapshot (JSON) and the log message made from it.
	/// </summary>
	public class SimpleRecord
	{
		public SimpleRecord(Guid taskId, int attempt, DateTimeOffset timestamp, string fullSnapshot, string generatedLogMessage)
		{
			TaskId = taskId;
			Attempt = attempt;
			Timestamp = timestamp;
			FullSnapshot = fullSnapshot;
			GeneratedLogMessage = generatedLogMessage;
		}

		public Guid TaskId { get; }
		public int Attempt { get; }
		public DateTimeOffset Timestamp { get; }
		public string FullSnapshot { get; }
		public string GeneratedLogMessage { get; }
	}
}
