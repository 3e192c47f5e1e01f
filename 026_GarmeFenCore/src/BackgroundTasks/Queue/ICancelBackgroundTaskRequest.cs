using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.BackgroundTasks.Queue;

/// <summary>
/// Bus request asking the queue (on whichever host runs the task) to cancel a task.
/// </summary>
public interface ICancelBackgroundTaskRequest : IBusRequest<ICancelBackgroundTaskRequest, ICancelBackgroundTaskResponse>
{
	TaskId TaskId { get; }
}

/// <summary>Answer to <see cref="ICancelBackgroundTaskRequest"/>; carries nothing.</summary>
public interface ICancelBackgroundTaskResponse
{
}
