using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;

namespace GarmeFen.Core.Security;

/// <summary>
/// <see cref="IDirectoryAccess"/> instances that are used to restrict user/group membership within a CachingActiveDirectoryservice
/// should use a <see cref="FilteringDirectoryAccess"/> instance, since this instance only contains information
/// that is deemed to be privileged or restricted to the account containing <see cref="CachingActiveDirectoryService"/>.
/// </summary>
public interface IFilteringDirectoryAccess
{
	/// <summary>
	/// Results are limited to what the owning account may see.
	/// </summary>
	System.Threading.Tasks.Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken);

	System.Threading.Tasks.Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken);

	System.Threading.Tasks.Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken);

	System.Threading.Tasks.Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken);

	/// <summary>
	/// Unlike IDirectoryAccess, the result here is not declared nullable.
	/// </summary>
	System.Threading.Tasks.Task<User> GetPelvazoUser(string userName, CancellationToken cancellationToken);

	System.Threading.Tasks.Task<User> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken);

	/// <summary>
	/// Checks group membership using only the filtered data.
	/// </summary>
	System.Threading.Tasks.Task<bool> IsInGroup(SecurityPrincipal principal, Group group, CancellationToken cancellationToken);

	/// <summary>
	/// Find all <see cref="Group"/> whose names contain the <paramref name="filter"/>.
	/// </summary>
	/// <param name="filter">The filter to match.</param>
	/// <returns>The matching groups.</returns>
	System.Threading.Tasks.Task<IEnumerable<Group>> FindGroupsByName(string filter, CancellationToken cancellationToken);

	/// <summary>
	/// Returns all <see cref="IGroupPrincipal">groups</see> currently in the system.
	/// </summary>
	System.Threading.Tasks.Task<IEnumerable<Group>> FindAllGroups(CancellationToken cancellationToken);

	/// <summary>
	/// groupId is untyped because each directory uses its own id form.
	/// </summary>
	System.Threading.Tasks.Task<Group> GetGroup(object groupId, CancellationToken cancellationToken);
}
