using System;
using System.Collections.Generic;

namespace GarmeFen.Core.BackgroundTasks
{
	/// <summary>
	/// A background task as the task lists show it: what it works on (source), what started it
	/// (trigger), where it stands (status and its times) and why it failed.
	/// </summary>
	public interface ITask
	{
		TaskId Id { get; }
		Guid SourceId { get; }
		string SourceName { get; }
		string ResourceTypeName { get; }
		string Trigger { get; }
		string TriggerOptions { get; }
		TaskStatus Status { get; }
		DateTime QueuedTime { get; }
		DateTime? DeferredTime { get; }
		DateTime? StartTime { get; }
		DateTime? EndTime { get; }
		int? NumberOfAttempts { get; set; }
		IEnumerable<ITaskFailureContext> FailureReasons { get; }
		void MarkAsCancelled( DateTime timestamp );
		void MarkAsCancelling();
	}

	/// <summary>
	/// Where a background task stands; Cancelled, Failed and Succeeded are finished.
	/// </summary>
	public enum TaskStatus
	{
		Queued,
		Running,
		Deferred,
		Cancelling,
		Cancelled,
		Failed,
		Succeeded,
	}

	/// <summary>
	/// The span a task list covers: any time, today, or the last hours or days.
	/// </summary>
	public enum TaskTimeRangeType
	{
		Any,
		Today,
		LastHours,
		LastDays,
		/// <summary>The last days, and the tasks still running whenever they started (the task list's default).</summary>
		LastDaysAndActive,
		/// <summary>The tasks processed in the last days: ended since then, or still running (the processing-time limits' window).</summary>
		ProcessedSince,
	}
}
