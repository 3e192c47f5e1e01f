using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Users and groups as the portal's stored profiles know them, for sign-in providers with no
	/// directory to query: a user signed in through a claims issuer is known by the profile stored for
	/// their <see cref="ClaimsId"/>, and belongs to the groups their group claims name. Groups are those
	/// of stored group profiles and those the stored policies map. Invited users are the profiles of an
	/// <see cref="InvitedUserId"/>.
	/// </summary>
	public class ProfileDirectoryAccess : IProfileDirectoryAccess
	{
		private readonly IPersistenceManager _persistence;

		public ProfileDirectoryAccess(IPersistenceManager persistence)
		{
			_persistence = persistence;
		}

		public IEnumerable<User> FindAllUsers(string claimsIssuer) => ProfileUsers(claimsIssuer).ToList();

		public IEnumerable<User> FindPelvazoUsersByName(string searchFilter, string claimsIssuer) =>
			ProfileUsers(claimsIssuer).Where(user => StoredPrincipals.Matches(user, searchFilter)).ToList();

		public IEnumerable<User> GetAllUsersInGroup(Group group, string claimsIssuer) =>
			ProfileUsers(claimsIssuer).Where(user => IsInGroup(user, group)).ToList();

		public Group GetGroup(object groupId) => FindAllGroups().FirstOrDefault(group => Equals(group.Id, groupId));

		/// <summary>
		/// A group claim may carry the group's id, user id or name.
		/// </summary>
		public bool IsInGroup(SecurityPrincipal principal, Group group) =>
			principal?.Id is ClaimsId claimsId && group != null
			&& claimsId.GroupClaims.Any(claim => new[] { group.Id?.ToString(), group.UserId, group.Name }
				.Any(name => string.Equals(name, claim, StringComparison.OrdinalIgnoreCase)));

		public IEnumerable<Group> FindGroupsByName(string filter) =>
			FindAllGroups().Where(group => StoredPrincipals.Matches(group, filter)).ToList();

		public IEnumerable<Group> FindAllGroups() => StoredPrincipals.All(_persistence).OfType<Group>().ToList();

		public User GetPelvazoUserFromMatchedProfile(Func<ClaimsId, bool> predicate, string claimsIssuer) =>
			ProfileUsers(claimsIssuer).FirstOrDefault(user => predicate((ClaimsId)user.Id));

		public User GetInvitedUserFromMatchedProfile(Guid userId) =>
			_persistence.AllProfiles.Select(profile => profile.User)
				.FirstOrDefault(user => user?.Id is InvitedUserId id && id.Id == userId);

		private IEnumerable<User> ProfileUsers(string claimsIssuer) =>
			_persistence.AllProfiles.Select(profile => profile.User)
				.Where(user => user?.Id is ClaimsId claimsId && string.Equals(claimsId.OriginalIssuer, claimsIssuer, StringComparison.OrdinalIgnoreCase))
				.Distinct();
	}
}
