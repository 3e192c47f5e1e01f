namespace GarmeFen.Core.BackgroundTasks.Queue
{
	/// <summary>
	/// What enqueuing one work item gave: the id of its queue record and the task it belongs to.
	/// </summary>
	public class EnqueueResult
	{
		public EnqueueResult(int id, TaskId taskId)
		{
			Id = id;
			TaskId = taskId;
		}

		public int Id { get; }

		public TaskId TaskId { get; }

		/// <summary>
		/// Whether the item got a queue record (record ids start at 1).
		/// </summary>
		public bool Success => Id > 0;
	}
}
