/*
 * Provides synchronous directory lookups for users and groups. IUncachedDirectoryAccess declares
 * the same ten members as tasks that take cancellation tokens.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace GarmeFen.Core.Security
{
	public interface ISyncDirectoryAccess
	{
		IEnumerable<User> FindAllUsers();
		IEnumerable<User> FindPelvazoUsersByName(string searchFilter);
		IEnumerable<User> GetAllUsersInGroup(Group group);
		IEnumerable<Group> GetAllSubgroups(Group group);
		/// <summary>
		/// Two overloads find a user, either by user name or by an IIdentity.
		/// </summary>
		User GetPelvazoUser(string userName);
		User GetPelvazoUser(IIdentity userId);
		bool IsInGroup(SecurityPrincipal principal, Group group);
		IEnumerable<Group> FindGroupsByName(string filter);
		IEnumerable<Group> FindAllGroups();
		Group GetGroup(object groupId);
	}
}
