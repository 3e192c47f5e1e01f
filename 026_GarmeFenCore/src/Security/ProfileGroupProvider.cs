using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The groups the portal knows (stored group profiles, groups its stored policies map) and the configured
    /// directory's groups (DirectoryAccessService), which answers first where it has the group.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IGroupProvider) })]
    public class ProfileGroupProvider : IGroupProvider
    {
        private readonly IPersistenceManager _persistence;

        public ProfileGroupProvider(IPersistenceManager persistence)
        {
            _persistence = persistence;
        }

        private static ISyncDirectoryAccess Directory => DirectoryAccessService.DirectoryAccess;

        public Group? GetGroup(object groupId) =>
            Directory.GetGroup(groupId) ?? KnownGroups().FirstOrDefault(group => Equals(group.Id, groupId));

        /// <summary>
        /// The groups among the principals, each with the groups nested under it.
        /// </summary>
        public IEnumerable<Group> GetAllGroupsAndSubgroups(IEnumerable<SecurityPrincipal> principals) =>
            principals.OfType<Group>().SelectMany(group => new[] { group }.Concat(Directory.GetAllSubgroups(group))).Distinct().ToList();

        public IEnumerable<Group> GetAllGroups() => Directory.FindAllGroups().Concat(KnownGroups()).Distinct().ToList();

        public IEnumerable<Group> FindGroups(string filter) =>
            Directory.FindGroupsByName(filter).Concat(KnownGroups().Where(group => StoredPrincipals.Matches(group, filter))).Distinct().ToList();

        private IEnumerable<Group> KnownGroups() => StoredPrincipals.All(_persistence).OfType<Group>();
    }
}
