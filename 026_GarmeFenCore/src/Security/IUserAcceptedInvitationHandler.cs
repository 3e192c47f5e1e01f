/*
 * Handles a user accepting an invitation, given the user and the invitation's Guid.
 */
using System;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security
{
	public interface IUserAcceptedInvitationHandler
	{
		Task Handle(User user, Guid invitationId);
	}
}
