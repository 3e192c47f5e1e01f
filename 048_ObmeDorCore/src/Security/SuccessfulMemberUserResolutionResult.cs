using GarmeFen.Core.Security;

namespace ObmeDor.Core.Security
{
    /// <summary>
    /// A role member matched to a user: the user's security id (empty when the directory gives
    /// none), user name, e-mail and the name shown for it.
    /// </summary>
    public record SuccessfulMemberUserResolutionResult(string Sid, string UserName, string Email, string FriendlyName)
        : IMemberUserResolutionResult
    {
        public SuccessfulMemberUserResolutionResult(User user)
            : this(user.Id?.ToString(), user.UserId, user.Email, user.FullName)
        {
        }
    }
}
