namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	/// <summary>
	/// A message sent about a background task (serialized as JSON under this type into the task's message log).
	/// </summary>
	public interface IMessage
	{
	}

	/// <summary>A message shown in the task's log as its text.</summary>
	public interface ILogMessage : IMessage
	{
		string Text { get; }
	}

	/// <summary>A message that changes the task's status when the task's messages are replayed.</summary>
	public interface IStatusMessage : IMessage
	{
	}

	/// <summary>Changes a task of type <typeparamref name="T"/> at the message's time.</summary>
	public interface IStatusMessage<in T> : IStatusMessage where T : class, ITask
	{
		void UpdateStatus(T task, System.DateTime timestamp);
	}

	/// <summary>The message that starts a task: it makes the task.</summary>
	public interface ITaskMessage : IMessage
	{
		ITask CreateTask(TaskId id, System.DateTime queuedTime);
	}

	/// <summary>Receives every message a <see cref="Messenger"/> sends.</summary>
	public interface IMessageHandler
	{
		void Handle(TaskId taskId, MessageRecord messageRecord);
	}

	/// <summary>Sends messages of one task; the returned messenger sends the next message under this one.</summary>
	public interface IMessenger
	{
		IMessenger Send(IMessage message);
	}

	/// <summary>Replays a task's message onto the task (or makes the task from its first message).</summary>
	public interface ITaskStatusAccumulator
	{
		ITask HandleMessageRecord(TaskId taskId, MessageRecord record, ITask task);
	}

	/// <summary>Tells observers of each task update.</summary>
	public interface ITaskStatusNotifier
	{
		void TaskUpdated(ITask task);

		System.IObservable<ITask> Observe();
	}

	/// <summary>A task's message as it travels the service bus.</summary>
	public interface IBackgroundTaskMessageEvent : Pelvazo.ServiceBus.Api.IBusEvent
	{
		TaskId TaskId { get; }
		MessageId Id { get; }
		MessageId ParentId { get; }
		System.DateTime Timestamp { get; }
		string MessageJson { get; }
	}
}
