/*
 * Reads directory group data: a user's authorization groups, and the users, subgroups and members
 * of a group.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Security;

public interface IActiveDirectoryService
{
	IEnumerable<IPrincipal> GetUserAuthorizationGroups(IUserPrincipal user);

	IEnumerable<User> AllUsersInGroup(IGroupPrincipal groupPrincipal);

	IEnumerable<Group> GetAllSubgroups(IGroupPrincipal groupPrincipal);

	IReadOnlyCollection<IPrincipal> GetMembers(IGroupPrincipal principal);
}
