/*
 * Looks up users and groups for profiles. Four of the five user queries are filtered by a claims
 * issuer string.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Security
{
	public interface IProfileDirectoryAccess
	{
		IEnumerable<User> FindAllUsers(string claimsIssuer);
		IEnumerable<User> FindPelvazoUsersByName(string searchFilter, string claimsIssuer);
		IEnumerable<User> GetAllUsersInGroup(Group group, string claimsIssuer);
		Group GetGroup(object groupId);
		bool IsInGroup(SecurityPrincipal principal, Group group);
		IEnumerable<Group> FindGroupsByName(string filter);
		IEnumerable<Group> FindAllGroups();
		/// <summary>
		/// The predicate is tested against ClaimsId values to select the matched profile whose user
		/// is returned.
		/// </summary>
		User GetPelvazoUserFromMatchedProfile(Func<ClaimsId, bool> predicate, string claimsIssuer);
		User GetInvitedUserFromMatchedProfile(Guid userId);
	}
}
