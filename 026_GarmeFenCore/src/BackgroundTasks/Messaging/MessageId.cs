/*
 * Typed GUID that identifies a message; None wraps Guid.Empty and marks a message without a
 * parent.
 */
using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.BackgroundTasks.Messaging
{
	public class MessageId : TypedGuid
	{
		public MessageId(Guid value) 
			: base(value)
		{
		}

		public static MessageId New()
		{
			return new MessageId(Guid.NewGuid());
		}

		public static readonly MessageId None = new MessageId(Guid.Empty);
	}
}
