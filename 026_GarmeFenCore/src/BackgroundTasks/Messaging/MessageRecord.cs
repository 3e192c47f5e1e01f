using System;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	/// <summary>
	/// One message of a task's log: its id, the message sent before it in the same chain, when it was sent, and the message.
	/// </summary>
	public class MessageRecord
	{
		public MessageRecord(MessageId id, MessageId parentId, DateTime timestamp, IMessage message)
		{
			Id = id;
			ParentId = parentId;
			Timestamp = timestamp;
			Message = message;
		}

		public MessageId Id { get; }

		public MessageId ParentId { get; }

		public DateTime Timestamp { get; }

		public IMessage Message { get; }
	}
}
