using System.Linq;
using Pelvazo.Text;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The Azure AD B2C sign-in directory (only what the built code reads: the name the directory gives a user
    /// whose display name it doesn't know, and a B2C user as a portal user).
    /// </summary>
    public static class AzureAdB2CDirectoryAccess
    {
        public const string UnknownName = "unknown";

        /// <summary>
        /// A B2C user as the portal's user, signed in through the issuer (the B2C tenant): the login name is the
        /// sign-in name the tenant assigned (else the user principal name), the address the user's mail (else the
        /// first other mail, else the sign-in name), and the id the user's object id under that issuer.
        /// </summary>
        public static User ToPelvazoUser(Microsoft.Graph.Models.User user, string issuer)
        {
            var loginName = user.Identities?.FirstOrDefault(i => i.Issuer == issuer && i.IssuerAssignedId.IsNotEmpty())?.IssuerAssignedId
                            ?? user.UserPrincipalName;
            var userId = new ClaimsId
            {
                ObjectId = user.Id,
                OriginalIssuer = issuer,
                Name = loginName
            };
            var emailAddress = user.Mail.NullIfEmpty() ?? user.OtherMails?.FirstOrDefault() ?? loginName;

            return new User(user.DisplayName.NullIfEmpty() ?? UnknownName, loginName, loginName, userId, emailAddress);
        }
    }
}
