/*
 * Writes a UserInvitation into an expiring token; reading a token back may return null.
 */
using System;

namespace GarmeFen.Portal.Helpers.Email;

public interface IEncryptedUserInvitationSerializer
{
    string CreateToken(UserInvitation data, TimeSpan expiryTime);
    UserInvitation? ReadToken(string invitationToken);
}
