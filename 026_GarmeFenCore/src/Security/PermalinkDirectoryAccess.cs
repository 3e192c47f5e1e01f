using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Resolves users from permalink authentication first and asks the fallback directory only when
    /// that gives null. Every search, listing and group query goes straight to the fallback.
    /// </summary>
    public class PermalinkDirectoryAccess : IUncachedDirectoryAccess
    {
        private PermalinkAuthentication permalinkAuthentication;
        private IUncachedDirectoryAccess fallbackDirectoryAccess;

        public PermalinkDirectoryAccess(PermalinkAuthentication permalinkAuthentication,
            IUncachedDirectoryAccess fallbackDirectoryAccess)
        {
            this.permalinkAuthentication = permalinkAuthentication;
            this.fallbackDirectoryAccess = fallbackDirectoryAccess;
        }

        public async Task<User> GetPelvazoUser(string userName)
        {
            // A permalink user takes precedence: if the same name also exists in the fallback
            // directory, the fallback is not consulted.
            User user = permalinkAuthentication.PermalinkUser(userName);
            if (user == null)
            {
                user = await fallbackDirectoryAccess.GetPelvazoUser(userName).ConfigureAwait(false);
            }
            return user;
        }

        public async Task<User> GetPelvazoUser(IIdentity userId)
        {
            User user = permalinkAuthentication.PermalinkUser(userId);
            if (user == null)
            {
                user = await fallbackDirectoryAccess.GetPelvazoUser(userId).ConfigureAwait(false);
            }
            return user;
        }

        /// <summary>
        /// Permalink users are not part of listings or searches; these come only from the fallback
        /// directory.
        /// </summary>
        public Task<IEnumerable<User>> FindAllUsers()
        {
            return fallbackDirectoryAccess.FindAllUsers();
        }

        public Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter)
        {
            return fallbackDirectoryAccess.FindPelvazoUsersByName(searchFilter);
        }

        public Task<IEnumerable<User>> GetAllUsersInGroup(Group group)
        {
            return fallbackDirectoryAccess.GetAllUsersInGroup(group);
        }

        public Task<IEnumerable<Group>> GetAllSubgroups(Group group)
        {
            return fallbackDirectoryAccess.GetAllSubgroups(group);
        }

        public Task<bool> IsInGroup(SecurityPrincipal principal, Group group)
        {
            return fallbackDirectoryAccess.IsInGroup(principal, group);
        }

        public Task<IEnumerable<Group>> FindGroupsByName(string filter)
        {
            return fallbackDirectoryAccess.FindGroupsByName(filter);
        }

        public Task<IEnumerable<Group>> FindAllGroups()
        {
            return fallbackDirectoryAccess.FindAllGroups();
        }

        public Task<Group> GetGroup(object groupId)
        {
            return fallbackDirectoryAccess.GetGroup(groupId);
        }
    }
}
