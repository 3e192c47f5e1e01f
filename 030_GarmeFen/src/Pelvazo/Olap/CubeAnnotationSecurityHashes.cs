/*
 * Computes a per-user security hash from the roles in the cube's security annotations, and defines
 * QueryUser, the user identity that the query security code passes around. The hash is the roles
 * hash of the user's role names, with the custom-data user name appended when any of those roles
 * has dynamic permissions.
 */
using System.Linq;
using GarmeFen.Core.Security;
using Pelvazo.Olap.Amo;

namespace Pelvazo.Olap
{
    public class CubeAnnotationSecurityHashes : ICubeSecurityHashes
    {
        private readonly ISecurityAnnotationInfo _securityAnnotationInfo;

        public CubeAnnotationSecurityHashes(ISecurityAnnotationInfo securityAnnotationInfo)
        {
            _securityAnnotationInfo = securityAnnotationInfo;
        }

        public string ForUser(QueryUser queryUser)
        {
            // Materialised once because the role list is read twice below.
            var userRoles = _securityAnnotationInfo.UserRoles(queryUser).ToList();

            if (!userRoles.Any(info => info.HasDynamicPermissions))
                return userRoles.Select(role => role.Name).RolesHash();

            // Appending the custom-data user name gives users who share the same roles different
            // hashes whenever one of their roles has dynamic permissions.
            return userRoles.Select(role => role.Name).RolesHash() + queryUser.CubeCustomDataUserInfo.UserName;
        }
    }

    public class QueryUser
    {
        public string UserName { get; }
        public string Email { get; }
        public bool IsGuestUser { get; }
        public bool IsSupportUser { get; }
        public CubeCustomDataUserInfo CubeCustomDataUserInfo { get; }

        /// <summary>
        /// Minimal user: Email is empty, the guest and support flags stay false, and there is no
        /// custom data.
        /// </summary>
        public QueryUser(string userName)
        {
            UserName = userName;
            Email = string.Empty;
            CubeCustomDataUserInfo = CubeCustomDataUserInfo.None;
        }

        public QueryUser(GarmeFen.Core.Security.User user, CubeCustomDataUserInfo cubeCustomDataUserInfo)
        {
            UserName = user.UserId;
            Email = user.Email ?? string.Empty;
            IsGuestUser = user.IsGuest;
            IsSupportUser = user.IsSupport;
            CubeCustomDataUserInfo = cubeCustomDataUserInfo;
        }
    }
}
