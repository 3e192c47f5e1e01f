/*
 * Sends task messages to every registered handler and chains parent ids: each Send wraps the
 * message in a record with a fresh id and returns a new messenger whose parent is that id.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using Serilog;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	public class Messenger : IMessenger
	{
		private readonly IEnumerable<IMessageHandler> _messageHandlers;
		private readonly TaskId _taskId;
		private readonly MessageId _parentId;

		/// <summary>
		/// The first message from a new messenger gets MessageId.None as its parent.
		/// </summary>
		public Messenger(IEnumerable<IMessageHandler> messageHandlers, TaskId taskId)
			: this(messageHandlers, taskId, MessageId.None)
		{
		}

		private Messenger(IEnumerable<IMessageHandler> messageHandlers, TaskId taskId, MessageId parentId)
		{
			_messageHandlers = messageHandlers ?? throw new ArgumentNullException("messageHandlers");
			_taskId = taskId ?? throw new ArgumentNullException("taskId");
			_parentId = parentId ?? throw new ArgumentNullException("parentId");
		}

		public IMessenger Send(IMessage message)
		{
			MessageRecord messageRecord = new MessageRecord(MessageId.New(), _parentId, DateTime.UtcNow, message);
			_messageHandlers.ForEach(m => SafeHandle(m, messageRecord));
			// Messages sent through the returned messenger become children of this one, e.g.
			// m.Send(a).Send(b) gives b the parent a.Id, while m keeps its own parent.
			return new Messenger(_messageHandlers, _taskId, messageRecord.Id);
		}

		/// <summary>
		/// A failing handler is logged and skipped, so the other handlers still receive the
		/// message.
		/// </summary>
		private void SafeHandle(IMessageHandler handler, MessageRecord messageRecord)
		{
			try
			{
				handler.Handle(_taskId, messageRecord);
			}
			catch (Exception e)
			{
				Log.Warning(e, "Failed to handle message {MessageId} with handler {Handler}", messageRecord.Id, handler.GetType().Name);
			}
		}
	}
}
