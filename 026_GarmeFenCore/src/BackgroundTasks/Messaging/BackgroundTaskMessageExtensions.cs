/*
 * Converts between the in-memory MessageRecord and the bus event: ToEvent adds the task id and
 * serializes the message to JSON as IMessage, and ToMessageRecord deserializes it back.
 */
using Pelvazo.JsonSerialization;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	public static class BackgroundTaskMessageExtensions
	{
		public static IBackgroundTaskMessageEvent ToEvent(this MessageRecord messageRecord, TaskId taskId)
		{
			return new BackgroundTaskMessageEvent
			       {
				       Id = messageRecord.Id,
				       TaskId = taskId,
				       ParentId = messageRecord.ParentId,
				       Timestamp = messageRecord.Timestamp,
				       MessageJson = messageRecord.Message.PelvazoToJson<IMessage>()
			       };
		}

		/// <summary>
		/// The task id is dropped here, so a round trip keeps the id, parent id, timestamp and
		/// message, and the caller must carry the task id separately.
		/// </summary>
		public static MessageRecord ToMessageRecord(this IBackgroundTaskMessageEvent backgroundTaskMessageEvent)
		{
			return new MessageRecord(backgroundTaskMessageEvent.Id, 
			                         backgroundTaskMessageEvent.ParentId, 
			                         backgroundTaskMessageEvent.Timestamp,
			                         backgroundTaskMessageEvent.MessageJson.PelvazoFromJson<IMessage>());
		}
	}
}
