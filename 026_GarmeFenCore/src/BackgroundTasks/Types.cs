/*
 * Defines the task id type and helpers that read task timing. The status-time helper chooses, for
 * each status, which recorded timestamps bound the current phase and which status came before it.
 * When the needed timestamps are missing, it falls back to zero duration at the given now. The
 * time-range filter turns a range type into the earliest time it covers.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Primitives;

namespace GarmeFen.Core.BackgroundTasks
{
	[Serializable]
	public class TaskId : TypedGuid
	{
		public static TaskId New() => new( Guid.NewGuid() );
		public TaskId( Guid value ) : base( value ) { }

		[ForXmlSerializationOnly]
		public TaskId() { }
	}

	public static class TaskExtensions
	{
		public static bool IsComplete( this ITask task )
		{
			// Completion depends only on a recorded end time, not on Status.
			return task.EndTime != null;
		}
	}

	public static class TaskStatusExtensions
	{
		public static bool IsFinished( this TaskStatus taskStatus )
		{
			return taskStatus is TaskStatus.Cancelled or TaskStatus.Failed or TaskStatus.Succeeded;
		}

		public static StatusTimeDetails GetStatusTimeDetails( this ITask task, DateTime utcNow )
		{
			var status = task.Status;
			switch( status )
			{
				case TaskStatus.Queued:
					return new StatusTimeDetails( utcNow - task.QueuedTime, task.QueuedTime );

				case TaskStatus.Running:
					if( task.StartTime != null )
					{
						var startTime = task.StartTime.Value;
						return new StatusTimeDetails( utcNow - startTime, startTime, TaskStatus.Queued );
					}

					break;

				case TaskStatus.Failed:
				case TaskStatus.Succeeded:
					if( task is { StartTime: not null, EndTime: not null } )
					{
						var startTime = task.StartTime.Value;
						var endTime = task.EndTime.Value;
						return new StatusTimeDetails( endTime - startTime, endTime, TaskStatus.Running );
					}

					break;

				case TaskStatus.Deferred:
					if( task.DeferredTime != null )
					{
						var deferredTime = task.DeferredTime.Value;
						return new StatusTimeDetails( utcNow - deferredTime, deferredTime, TaskStatus.Running );
					}

					break;

				case TaskStatus.Cancelling:
					return new StatusTimeDetails( TimeSpan.Zero, utcNow );

				case TaskStatus.Cancelled:
					if( task.EndTime != null )
					{
						var endTime = task.EndTime.Value;
						if( task.StartTime != null )
						{
							var startTime = task.StartTime.Value;
							// Comparing with a null DeferredTime yields false, so a cancelled task
							// that was never deferred reports its running phase. A deferral after
							// the start reports the deferred phase instead.
							if( startTime < task.DeferredTime )
							{
								return new StatusTimeDetails( endTime - task.DeferredTime.Value, endTime, TaskStatus.Deferred );
							}

							return new StatusTimeDetails( endTime - startTime, endTime, TaskStatus.Running );
						}

						return new StatusTimeDetails( endTime - task.QueuedTime, endTime, TaskStatus.Queued );
					}

					break;
			}

			return new StatusTimeDetails( TimeSpan.Zero, utcNow );
		}
	}

	[UsedInTypeScript]
	public class TaskTimeRange
	{
		public TaskTimeRange( TaskTimeRangeType timeRangeType = TaskTimeRangeType.LastHours, int lastTimePeriods = 24 )
		{
			Type = timeRangeType;
			LastTimePeriods = lastTimePeriods;
		}
		public static readonly TaskTimeRange Any = new( TaskTimeRangeType.Any );
		public static readonly TaskTimeRange Today = new( TaskTimeRangeType.Today );

		public TaskTimeRangeType Type { get; set; }

		public int LastTimePeriods { get; set; }

		public DateTime EarliestTime( DateTime now )
		{
			switch( Type )
			{
				case TaskTimeRangeType.Today:
					// Takes local midnight and converts it back to UTC; at UTC+2, local midnight
					// becomes 22:00 UTC on the previous day.
					return now.ToLocalTime().Date.ToUniversalTime();
				case TaskTimeRangeType.LastHours:
					return now - TimeSpan.FromHours( LastTimePeriods );
				case TaskTimeRangeType.LastDays:
				case TaskTimeRangeType.LastDaysAndActive:
				case TaskTimeRangeType.ProcessedSince:
					// Counts whole days back from the start of now's date; with 7 periods and now
					// at 15:30, the result is midnight seven days earlier.
					return now.Date - TimeSpan.FromDays( LastTimePeriods );
				case TaskTimeRangeType.Any:
				default:
					// Any and unknown types return the smallest value a SQL datetime can hold, not
					// DateTime.MinValue.
					return SqlDateTime.MinValue.Value;
			}
		}
	}
}
