using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;

namespace GarmeFen.Core.Security;

/// <summary>
/// Asynchronously retrieves users and groups from some storage mechanism such as Active Directory.
/// </summary>
public interface IDirectoryAccess
{
	/// <summary>
	/// Every call is asynchronous and takes a cancellation token.
	/// </summary>
	System.Threading.Tasks.Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken);

	/// <summary>
	/// Searches users by name using searchFilter.
	/// </summary>
	System.Threading.Tasks.Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken);

	/// <summary>
	/// Returns the users that belong to the group.
	/// </summary>
	System.Threading.Tasks.Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken);

	System.Threading.Tasks.Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken);

	/// <summary>
	/// Null when no user matches the name.
	/// </summary>
	System.Threading.Tasks.Task<User?> GetPelvazoUser(string userName, CancellationToken cancellationToken);

	/// <summary>
	/// Null when no user matches the identity.
	/// </summary>
	System.Threading.Tasks.Task<User?> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken);

	/// <summary>
	/// Checks whether the principal belongs to the group.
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
	/// Null when no group matches; groupId takes whatever id form the directory uses.
	/// </summary>
	System.Threading.Tasks.Task<Group?> GetGroup(object groupId, CancellationToken cancellationToken);
}
