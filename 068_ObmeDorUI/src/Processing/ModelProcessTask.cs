/*
 * Tracks one model process run as a background task and measures how long it ran. ModelProcessTask
 * starts Queued, and its MarkAs methods move Status while stamping StartTime, DeferredTime or
 * EndTime. The extension GetTaskRunningTime reads those stamps for any ITask and picks which pair
 * to subtract by status. Stamps are never cleared, so a later MarkAsRunning overwrites StartTime
 * while an older DeferredTime stays, and the cancelling and cancelled rules account for that.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.Processing
{
	public class ModelProcessTask : ITask
	{
		// The constructor CreateModelProcessMessage calls (no file held it): a queued task with no failures yet.
		public ModelProcessTask( TaskId id, Guid sourceId, string sourceName, DateTime queuedTime, TriggerInfo triggerInfo, string triggerOptions, Guid? processConfigurationId )
		{
			Id = id;
			SourceId = sourceId;
			SourceName = sourceName;
			QueuedTime = queuedTime;
			TriggerInfo = triggerInfo;
			TriggerOptions = triggerOptions;
			ProcessConfigurationId = processConfigurationId;
			Status = TaskStatus.Queued;
			_failureReasons = new List<ITaskFailureContext>();
		}

		public TaskId Id { get; }
		public Guid SourceId { get; }
		public string SourceName { get; }
		public string ResourceTypeName => "ModelResource";
		public TriggerInfo TriggerInfo { get; }
		public string Trigger => TriggerInfo.Description;
		public string TriggerOptions { get; }
		/// <summary>
		/// The setter is internal, so code in this assembly can change Status without the MarkAs
		/// methods and their timestamps.
		/// </summary>
		public TaskStatus Status { get; internal set; }
		public DateTime QueuedTime { get; }

		public DateTime? DeferredTime { get; private set; }

		public DateTime? StartTime { get; internal set; }

		public DateTime? EndTime { get; internal set; }

		/// <summary>
		/// Not set anywhere here, so it stays null until a caller assigns it.
		/// </summary>
		public int? NumberOfAttempts { get; set; }

		public Guid? ProcessConfigurationId { get; }

		public IEnumerable<ITaskFailureContext> FailureReasons
		{
			get { return _failureReasons; }
		}

		public void MarkAsCancelled( DateTime timestamp )
		{
			Status = TaskStatus.Cancelled;
			EndTime = timestamp;
		}

		/// <summary>
		/// Only Status changes and no time is stamped, so running time for a cancelling task keeps
		/// counting up to the current time.
		/// </summary>
		public void MarkAsCancelling()
		{
			Status = TaskStatus.Cancelling;
		}

		public void MarkAsFailed( DateTime timestamp )
		{
			Status = TaskStatus.Failed;
			EndTime = timestamp;
		}

		/// <summary>
		/// Does not set EndTime, so GetTaskRunningTime measures a deferred task from StartTime to
		/// DeferredTime.
		/// </summary>
		public void MarkAsDeferred( DateTime timeStamp )
		{
			Status = TaskStatus.Deferred;
			DeferredTime = timeStamp;
		}

		/// <summary>
		/// Reasons are appended, not replaced, so repeated calls accumulate them.
		/// </summary>
		public void MarkAsFailedForReasons( DateTime timestamp, IEnumerable<ITaskFailureContext> reasons )
		{
			MarkAsFailed( timestamp );
			_failureReasons.AddRange( reasons );
		}

		/// <summary>
		/// The contexts passed here are kept in FailureReasons even though the task succeeded.
		/// </summary>
		public void MarkAsSucceeded( DateTime timestamp, IEnumerable<ITaskFailureContext> taskFailureContexts )
		{
			Status = TaskStatus.Succeeded;
			EndTime = timestamp;
			_failureReasons.AddRange( taskFailureContexts );
		}

		public void MarkAsRunning( DateTime timestamp )
		{
			Status = TaskStatus.Running;
			StartTime = timestamp;
		}

		private readonly List<ITaskFailureContext> _failureReasons;
	}

	public static class ModelProcessTaskExtensions
	{
		/// <summary>
		/// Returns zero whenever the stamps a status needs are missing, for example a Running task
		/// with no StartTime, or a task marked Failed before it ever ran.
		/// </summary>
		public static TimeSpan GetTaskRunningTime( this ITask task, DateTime utcNow )
		{
			switch ( task.Status )
			{
				case TaskStatus.Queued:
					return TimeSpan.Zero;
				case TaskStatus.Running:
					if ( task.StartTime.HasValue )
					{
						DateTime startTime = task.StartTime.GetValueOrDefault();
						return utcNow - startTime;
					}

					break;
				case TaskStatus.Cancelling:
					// Delegated because a cancelling task may still carry a DeferredTime from an
					// earlier deferral.
					return GetRunningTimeOfCancellingTask( task, utcNow );
				case TaskStatus.Failed:
				case TaskStatus.Succeeded:
					if ( task is not null && task.StartTime.HasValue && task.EndTime.HasValue )
					{
						DateTime startTime = task.StartTime.GetValueOrDefault();
						DateTime endTime = task.EndTime.GetValueOrDefault();

						return endTime - startTime;
					}

					break;
				case TaskStatus.Deferred:
					// A task started at 10:00 and deferred at 10:07 gives 7 minutes.
					if ( task is not null && task.DeferredTime.HasValue && task.StartTime.HasValue)
					{
						DateTime deferredTime = task.DeferredTime.GetValueOrDefault();
						DateTime startTime = task.StartTime.GetValueOrDefault();
						return deferredTime - startTime;
					}

					return TimeSpan.Zero;
				case TaskStatus.Cancelled:
					return GetRunningTimeOfCancelledTask( task );
			}

			return TimeSpan.Zero;
		}

		/// <summary>
		/// A DeferredTime later than StartTime means the task was deferred after its last start, so
		/// time stops there: started 10:00, deferred 10:05, now 10:20 gives 5 minutes. If the task
		/// was restarted at 10:10 after that deferral, the stale deferral is ignored and the result
		/// is 10 minutes.
		/// </summary>
		private static TimeSpan GetRunningTimeOfCancellingTask( ITask task, DateTime utcNow )
		{
			TimeSpan runningTime;
			if ( task.StartTime.HasValue )
			{
				DateTime startTime = task.StartTime.GetValueOrDefault();
				if ( task.DeferredTime.HasValue && startTime < task.DeferredTime.Value )
				{
					runningTime = task.DeferredTime.Value - startTime;
				}
				else
				{
					runningTime = utcNow - startTime;
				}
			}
			else
			{
				runningTime = TimeSpan.Zero;
			}

			return runningTime;
		}

		/// <summary>
		/// Same rule as for cancelling tasks, but EndTime takes the place of the current time, and
		/// the result is zero if no EndTime was stamped.
		/// </summary>
		private static TimeSpan GetRunningTimeOfCancelledTask( ITask task )
		{
			TimeSpan runningTime;
			if ( task.StartTime.HasValue )
			{
				DateTime startTime = task.StartTime.GetValueOrDefault();
				if ( task.DeferredTime.HasValue && startTime < task.DeferredTime.Value )
				{
					runningTime = task.DeferredTime.Value - startTime;
				}
				else if ( task is not null && task.EndTime.HasValue )
				{
					DateTime endTime = task.EndTime.GetValueOrDefault();
					runningTime = endTime - startTime;
				}
				else
				{
					runningTime = TimeSpan.Zero;
				}
			}
			else
			{
				runningTime = TimeSpan.Zero;
			}

			return runningTime;
		}
	}
}
