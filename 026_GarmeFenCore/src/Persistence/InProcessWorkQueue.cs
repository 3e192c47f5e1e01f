using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

namespace GarmeFen.Core.Persistence
{
	/// <summary>
	/// The work queue held in this process (no file holds the persisted queue; written from the callers of
	/// <see cref="IWorkQueue"/>: 026's WorkBus and RetryingWorkItemProcessor, 028's WorkQueueInitializer and
	/// ResourceService). Record ids start at 1. A dequeued record is held by this process until it is removed or
	/// the queue is reset; while held, no other record with the same <see cref="IWorkItem.ConflictId"/> is dequeued.
	/// This process owns every record, so the override path and <see cref="ResetOwnedItems"/> take the same records
	/// as the normal path and <see cref="Reset"/>.
	/// </summary>
	[SingleInstance( As = new[] { typeof( IWorkQueue ) } )]
	public class InProcessWorkQueue : IWorkQueue
	{
		private readonly object _lock = new object();
		private readonly List<QueueRecord> _records = new List<QueueRecord>();
		private readonly HashSet<int> _held = new HashSet<int>();
		private int _lastId;

		public IEnumerable<EnqueueResult> Enqueue( IEnumerable<IWorkItem> queueItems ) => Enqueue( queueItems, DateTime.UtcNow );

		public IEnumerable<EnqueueResult> Enqueue( IEnumerable<IWorkItem> queueItems, DateTime nextProcessTime )
		{
			lock( _lock )
			{
				var results = new List<EnqueueResult>();
				foreach( var item in queueItems )
				{
					var record = new QueueRecord( ++_lastId, nextProcessTime, item );
					_records.Add( record );
					results.Add( new EnqueueResult( record.Id, record.TaskId ) );
				}
				return results;
			}
		}

		public IEnumerable<QueueRecord> DequeueItems( int maxEntries, WorkItemType workItemType )
		{
			lock( _lock )
			{
				var now = DateTime.UtcNow;
				var heldConflicts = new HashSet<Guid>( _records.Where( r => _held.Contains( r.Id ) ).Select( r => r.WorkItem.ConflictId ) );
				var taken = new List<QueueRecord>();
				foreach( var record in _records.Where( r => !_held.Contains( r.Id ) && r.WorkItem.WorkItemType == workItemType && r.NextProcessTime <= now ) )
				{
					if( taken.Count >= maxEntries )
						break;
					if( !heldConflicts.Add( record.WorkItem.ConflictId ) )
						continue;
					_held.Add( record.Id );
					taken.Add( record );
				}
				return taken;
			}
		}

		public IEnumerable<QueueRecord> DequeueForOverride( int maxEntries, WorkItemType workItemType ) => DequeueItems( maxEntries, workItemType );

		public bool HasItemsForTask( TaskId taskId )
		{
			lock( _lock )
				return _records.Any( r => Equals( r.TaskId, taskId ) );
		}

		/// <summary>
		/// The records waiting to be dequeued (not held, due), by work item type.
		/// </summary>
		public WorkPumpRateLockRequest CountItems()
		{
			lock( _lock )
			{
				var now = DateTime.UtcNow;
				return new WorkPumpRateLockRequest( _records
					.Where( r => !_held.Contains( r.Id ) && r.NextProcessTime <= now )
					.GroupBy( r => r.WorkItem.WorkItemType )
					.ToDictionary( g => g.Key, g => g.Count() ) );
			}
		}

		public WorkPumpRateLockRequest CountItemsForOverride() => CountItems();

		public void RemoveItem( int id )
		{
			lock( _lock )
			{
				_records.RemoveAll( r => r.Id == id );
				_held.Remove( id );
			}
		}

		public void RemoveTaskItems( TaskId taskId )
		{
			lock( _lock )
			{
				foreach( var record in _records.Where( r => Equals( r.TaskId, taskId ) ).ToList() )
					RemoveItem( record.Id );
			}
		}

		public IEnumerable<TaskId> RemoveAllItems()
		{
			lock( _lock )
			{
				var taskIds = _records.Select( r => r.TaskId ).Distinct().ToList();
				_records.Clear();
				_held.Clear();
				return taskIds;
			}
		}

		public void Reset()
		{
			lock( _lock )
				_held.Clear();
		}

		public void ResetOwnedItems() => Reset();
	}
}
