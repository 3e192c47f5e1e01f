/*
 * Adds an e-mail address to InternalUserId for an invited user; ContextName is always empty and
 * ToString yields only the Id.
 */
using System;

namespace GarmeFen.Core.Security
{
	[Serializable]
	public class InvitedUserId : InternalUserId
	{
		public string EmailAddress { get; set; }

		public override string ContextName { get { return string.Empty; } }

		public InvitedUserId() { }
		public InvitedUserId( Guid guid, string emailAddress ) : base( guid )
		{
			EmailAddress = emailAddress;
		}

		public override string ToString()
		{
			return Id.ToString();
		}
	}
}
