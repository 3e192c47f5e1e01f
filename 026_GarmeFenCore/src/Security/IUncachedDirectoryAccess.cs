/*
 * Provides asynchronous directory lookups for users and groups, each taking a cancellation token.
 * The member list matches ISyncDirectoryAccess, with each result wrapped in a Task.
 */
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security
{
	public interface IUncachedDirectoryAccess
	{
		Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken);
		Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken);
		/// <summary>
		/// Returns the users in a group, while GetAllSubgroups below returns its subgroups; the two
		/// are separate calls.
		/// </summary>
		Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken);
		Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken);
		Task<User> GetPelvazoUser(string userName, CancellationToken cancellationToken);
		Task<User> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken);
		Task<bool> IsInGroup(SecurityPrincipal principal, Group group, CancellationToken cancellationToken);
		Task<IEnumerable<Group>> FindGroupsByName(string filter, CancellationToken cancellationToken);
		Task<IEnumerable<Group>> FindAllGroups(CancellationToken cancellationToken);
		/// <summary>
		/// The group id is typed as object, so which kinds of id are accepted rests with the
		/// implementation.
		/// </summary>
		Task<Group> GetGroup(object groupId, CancellationToken cancellationToken);
	}
}
