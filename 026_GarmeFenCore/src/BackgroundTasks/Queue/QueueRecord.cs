/*
 * Holds one queued work item with its record id, next processing time and attempt count, and
 * rejects a null item.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Serialization;

namespace GarmeFen.Core.BackgroundTasks.Queue;

public class QueueRecord
{
	public QueueRecord( int id, DateTime nextProcessTime, [NotNull] IWorkItem workItem, int attempts = 0 )
	{
		if( workItem == null )
		{
			throw new ArgumentNullException( nameof( workItem ) );
		}

		Id = id;
		NextProcessTime = nextProcessTime;
		WorkItem = workItem;
		Attempts = attempts;
		// TaskId is copied here only, so assigning a different WorkItem later does not update it.
		this.TaskId = workItem.TaskId;
	}

	public TaskId TaskId { get; set; }

	public int Id { get; set; }

	public DateTime NextProcessTime { get; set; }

	public IWorkItem WorkItem { get; set; }

	public int Attempts { get; set; }
}
