/*
 * Computes a role fingerprint for a query user from the database's security members, which map
 * principal SID strings to roles. The user's own SID and the SIDs of their authorization groups
 * are matched against those keys. The roles listed under each matching key are collected and
 * reduced with RolesHash, so users with the same effective roles share a hash.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace Pelvazo.Olap
{
    public class NativeCubeSecurityHashes : ICubeSecurityHashes
    {
        private IDictionary<string, IEnumerable<string>> securityMembers;
        private IActiveDirectoryService activeDirectoryService;

        public NativeCubeSecurityHashes(IDictionary<string, IEnumerable<string>> securityMembers, 
            IActiveDirectoryService activeDirectoryService)
        {
            this.securityMembers = securityMembers;
            this.activeDirectoryService = activeDirectoryService;
        }

        public string ForUser(QueryUser queryUser)
        {
            // Guest and support users get the hash of an empty role set without any directory
            // lookup.
            if (queryUser.IsGuestUser || queryUser.IsSupportUser)
            {
                return new string[0].RolesHash();
            }

            var userPrincipal = PrincipalHelper.FindPrincipal(PrincipalId.FromUserName(queryUser.UserName)) as IUserPrincipal;

            // Intersect drops repeated SIDs. A user not found in the directory contributes no SIDs
            // and so gets the same hash as a guest.
            var roles = RelatedPrincipalNames(userPrincipal).Intersect(securityMembers.Keys)
                .SelectMany(k => securityMembers[k]);

            return roles.RolesHash();
        }

        private IEnumerable<string> RelatedPrincipalNames(IUserPrincipal userPrincipal)
        {
            return userPrincipal == null ? Enumerable.Empty<string>() :
                activeDirectoryService.GetUserAuthorizationGroups(userPrincipal)
                    .Select(p => p.Sid.ToString()).Concat(userPrincipal.Sid.ToString().ToEnumerable());
        }
    }
}
