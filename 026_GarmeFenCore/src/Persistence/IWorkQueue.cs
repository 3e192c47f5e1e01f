/*
 * Queue of IWorkItem entries. Items are enqueued, optionally with a next process time, dequeued in
 * batches of at most maxEntries per WorkItemType, counted into WorkPumpRateLockRequest values, and
 * removed by id, by TaskId or all at once.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

namespace GarmeFen.Core.Persistence
{
	public interface IWorkQueue
	{
		IEnumerable<EnqueueResult> Enqueue(IEnumerable<IWorkItem> queueItems);
		IEnumerable<EnqueueResult> Enqueue(IEnumerable<IWorkItem> queueItems, DateTime nextProcessTime);
		IEnumerable<QueueRecord> DequeueItems(int maxEntries, WorkItemType workItemType);
		/// <summary>
		/// The override path has its own dequeue and count calls, paired with DequeueItems and
		/// CountItems.
		/// </summary>
		IEnumerable<QueueRecord> DequeueForOverride(int maxEntries, WorkItemType workItemType);
		bool HasItemsForTask(TaskId taskId);
		WorkPumpRateLockRequest CountItems();
		WorkPumpRateLockRequest CountItemsForOverride();
		void RemoveItem(int id);
		void RemoveTaskItems(TaskId taskId);
		IEnumerable<TaskId> RemoveAllItems();
		void Reset();
		void ResetOwnedItems();
	}
}
