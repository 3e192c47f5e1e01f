/*
 * Flat bus event that carries one task message, with the payload held as JSON text so it can
 * travel over the service bus.
 */
using System;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	public class BackgroundTaskMessageEvent : IBackgroundTaskMessageEvent, IBusEvent
	{
		public TaskId TaskId { get; set; }

		public MessageId Id { get; set; }

		public MessageId ParentId { get; set; }

		public DateTime Timestamp { get; set; }

		public string MessageJson { get; set; }
	}
}
