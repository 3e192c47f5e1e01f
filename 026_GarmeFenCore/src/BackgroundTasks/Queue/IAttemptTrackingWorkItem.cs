namespace GarmeFen.Core.BackgroundTasks.Queue
{
	/// <summary>
	/// A work item that counts its runs and remembers whether one succeeded (RetryingWorkItemProcessor requeues it until
	/// it succeeds or runs out of retries).
	/// </summary>
	public interface IAttemptTrackingWorkItem : IWorkItem
	{
		int Attempts { get; set; }

		bool ProcessedSuccessfully { get; set; }
	}

	/// <summary>An exception a failed work item is not retried for.</summary>
	public interface INonRetryableException
	{
	}

	/// <summary>The work queue's settings.</summary>
	public interface IQueueSettings
	{
		/// <summary>How many times a failed work item is requeued.</summary>
		int MaxRetries { get; }
	}
}
