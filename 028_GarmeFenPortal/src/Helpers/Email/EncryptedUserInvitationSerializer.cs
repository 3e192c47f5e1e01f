/*
 * Adapts the generic encrypted-token serializer to user invitations. CreateToken hands the
 * invitation and its lifetime straight through, and ReadToken asks the generic serializer to
 * decode the token back as a UserInvitation.
 */
namespace GarmeFen.Portal.Helpers.Email
{
    using System;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core;

    [SingleInstance(As = new[] { typeof(IEncryptedUserInvitationSerializer) })]
    public class EncryptedUserInvitationSerializer : IEncryptedUserInvitationSerializer
    {
        private readonly IEncryptedTokenSerializer genericSerializer;

        public EncryptedUserInvitationSerializer(IEncryptedTokenSerializer genericSerializer)
        {
            this.genericSerializer = genericSerializer;
        }

        public string CreateToken(UserInvitation data, TimeSpan expiryTime)
        {
            return this.genericSerializer.CreateToken(data, expiryTime);
        }

        public UserInvitation ReadToken(string token)
        {
            return this.genericSerializer.ReadToken<UserInvitation>(token);
        }
    }
}
