using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The portal's own user directory: the users it knows (those with a stored profile and those its stored
    /// policies map), and behind them the configured directory (DirectoryAccessService: Active Directory, Azure...),
    /// which answers first where it has the user.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUserDirectory) })]
    public class ProfileUserDirectory : IUserDirectory
    {
        private readonly IPersistenceManager _persistence;

        public ProfileUserDirectory(IPersistenceManager persistence)
        {
            _persistence = persistence;
        }

        private static ISyncDirectoryAccess Directory => DirectoryAccessService.DirectoryAccess;

        public User GetUser(string userName) =>
            Directory.GetPelvazoUser(userName)
            ?? KnownUsers().FirstOrDefault(user => string.Equals(user.UserId, userName, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// A user stands for itself, a group for its users.
        /// </summary>
        public IEnumerable<User> GetAllUsers(SecurityPrincipal securityPrincipal) =>
            securityPrincipal switch
            {
                User user => new[] { user },
                Group group => Directory.GetAllUsersInGroup(group).Concat(KnownUsers().Where(user => user.IsInGroup(group))).Distinct().ToList(),
                _ => Enumerable.Empty<User>()
            };

        public IReadOnlyList<User> GetAllUsers(IEnumerable<SecurityPrincipal> securityPrincipals) =>
            securityPrincipals.SelectMany(GetAllUsers).Distinct().ToList();

        public IEnumerable<User> FindUsers(string nameFilter) =>
            KnownUsers().Where(user => StoredPrincipals.Matches(user, nameFilter)).ToList();

        public IEnumerable<User> GetAllUsers() => Directory.FindAllUsers().Concat(KnownUsers()).Distinct().ToList();

        private IEnumerable<User> KnownUsers() => StoredPrincipals.All(_persistence).OfType<User>();
    }

    /// <summary>
    /// The principals the portal database holds: those of the stored profiles and those the stored policies map.
    /// </summary>
    internal static class StoredPrincipals
    {
        public static IEnumerable<SecurityPrincipal> All(IPersistenceManager persistence) =>
            persistence.AllProfiles.Select(profile => profile.SecurityPrincipal)
                .Concat(persistence.AllPolicies.SelectMany(policy => policy.UserRoleMapping.Users
                    .Concat(policy.UserPermissionMapping?.SecurityPrincipals ?? Enumerable.Empty<SecurityPrincipal>())))
                .Where(principal => principal != null).Distinct().ToList();

        /// <summary>
        /// The name, user id or display id contains the filter (any case).
        /// </summary>
        public static bool Matches(SecurityPrincipal principal, string filter) =>
            new[] { principal.Name, principal.UserId, principal.DisplayId }
                .Any(name => name.IndexOf(filter ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0);
    }
}
