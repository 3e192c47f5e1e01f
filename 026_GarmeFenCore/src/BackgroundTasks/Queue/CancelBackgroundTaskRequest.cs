/*
 * Carries the id of a background task to cancel, alongside an empty response type for that
 * request.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.BackgroundTasks.Queue;

public class CancelBackgroundTaskRequest : ICancelBackgroundTaskRequest
{
	public CancelBackgroundTaskRequest( TaskId taskId )
	{
		TaskId = taskId;
	}

	public TaskId TaskId { get; private set; }
}

public class CancelBackgroundTaskResponse : ICancelBackgroundTaskResponse
{
}
