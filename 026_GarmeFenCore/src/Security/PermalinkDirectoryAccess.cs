/*
 * Resolves users by first asking PermalinkAuthentication and, only when it returns null, asking a
 * wrapped IUncachedDirectoryAccess. Every other lookup, whether for groups, membership or user
 * searches, goes straight to that wrapped instance. Permalink users can therefore be found through
 * GetPelvazoUser only. They never appear in FindAllUsers, in name searches or in group results
 * unless the fallback returns them too.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security
{
    public class PermalinkDirectoryAccess : IUncachedDirectoryAccess
    {
        /// <summary>
        /// Supplies the users recognised by permalink. A null result from it means the user is not
        /// one of them.
        /// </summary>
        private PermalinkAuthentication permalinkAuthentication;
        /// <summary>
        /// Handles every call that this class does not answer itself.
        /// </summary>
        private IUncachedDirectoryAccess fallbackDirectoryAccess;

        public PermalinkDirectoryAccess(PermalinkAuthentication permalinkAuthentication,
            IUncachedDirectoryAccess fallbackDirectoryAccess)
        {
            this.permalinkAuthentication = permalinkAuthentication;
            this.fallbackDirectoryAccess = fallbackDirectoryAccess;
        }

        /// <summary>
        /// Example: if PermalinkUser("x") returns a user, the fallback is never called and the
        /// cancellation token goes unused. If it returns null, the fallback's result is returned,
        /// and that may also be null.
        /// </summary>
        public async Task<User> GetPelvazoUser(string userName, CancellationToken cancellationToken)
        {
            User user = permalinkAuthentication.PermalinkUser(userName);
            if (user == null)
            {
                user = await fallbackDirectoryAccess.GetPelvazoUser(userName, cancellationToken).ConfigureAwait(false);
            }
            return user;
        }

        /// <summary>
        /// Uses the same permalink-first order as the overload that takes a user name, but keyed by
        /// identity.
        /// </summary>
        public async Task<User> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken)
        {
            User user = permalinkAuthentication.PermalinkUser(userId);
            if (user == null)
            {
                user = await fallbackDirectoryAccess.GetPelvazoUser(userId, cancellationToken).ConfigureAwait(false);
            }
            return user;
        }

        /// <summary>
        /// The remaining methods pass their arguments and cancellation token unchanged to the
        /// fallback and return its task directly, without awaiting it.
        /// </summary>
        public Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken)
        {
            return fallbackDirectoryAccess.FindAllUsers(cancellationToken);
        }

        public Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken)
        {
            return fallbackDirectoryAccess.FindPelvazoUsersByName(searchFilter, cancellationToken);
        }

        public Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken)
        {
            return fallbackDirectoryAccess.GetAllUsersInGroup(group, cancellationToken);
        }

        public Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken)
        {
            return fallbackDirectoryAccess.GetAllSubgroups(group, cancellationToken);
        }

        public Task<bool> IsInGroup(SecurityPrincipal principal, Group group, CancellationToken cancellationToken)
        {
            return fallbackDirectoryAccess.IsInGroup(principal, group, cancellationToken);
        }

        public Task<IEnumerable<Group>> FindGroupsByName(string filter, CancellationToken cancellationToken)
        {
            return fallbackDirectoryAccess.FindGroupsByName(filter, cancellationToken);
        }

        public Task<IEnumerable<Group>> FindAllGroups(CancellationToken cancellationToken)
        {
            return fallbackDirectoryAccess.FindAllGroups(cancellationToken);
        }

        public Task<Group> GetGroup(object groupId, CancellationToken cancellationToken)
        {
            return fallbackDirectoryAccess.GetGroup(groupId, cancellationToken);
        }
    }
}
