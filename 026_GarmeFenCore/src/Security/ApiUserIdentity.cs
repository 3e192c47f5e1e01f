/*
 * Converts between API user records, an IIdentity wrapper and the core User type. ApiUser.ToUser
 * passes through ApiUserIdentity, which copies the display name, username and id. The reverse
 * conversion yields an identity only when the User's Id is an ApiUserId.
 */
using GarmeFen.Core.ApiIntegration;
using System.Security.Principal;

namespace GarmeFen.Core.Security
{
    public static class ApiUserToUserExtensions
    {
        public static User ToUser(this ApiUser apiUser)
        {
            return new ApiUserIdentity(apiUser).ToUser();
        }

        public static User ToUser(this ApiUserIdentity apiUser)
        {
            // Username is passed as both the second and the third User argument, and the last
            // argument is left null.
            return new User(apiUser.Name, apiUser.Username, apiUser.Username, apiUser.Id, null);
        }
        
        public static ApiUserIdentity ToApiUserIdentity(this User user)
        {
            // This returns null both for a null user and for a user whose Id is another kind of
            // id, so callers must handle null.
            return user?.Id is ApiUserId apiUserId ? new ApiUserIdentity(user.Name, user.UserId, apiUserId) : null;
        }
    }
    
    public class ApiUserIdentity : IIdentity
    {
        public ApiUserIdentity(ApiUser user)
        {
            Name = user.DisplayName;
            Username = user.Username;
            Id = user.Id;
        }

        public ApiUserIdentity(string displayName, string username, ApiUserId id)
        {
            Name = displayName;
            Username = username;
            Id = id;
        }

        public string Name { get; }

        public string Username { get; }

        public ApiUserId Id { get; }

        public string AuthenticationType => "ApiUser";

        /// <summary>
        /// Every instance reports itself as authenticated, and no check is made here.
        /// </summary>
        public bool IsAuthenticated => true;
    }
}
