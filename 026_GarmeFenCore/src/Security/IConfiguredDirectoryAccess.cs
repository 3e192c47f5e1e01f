using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;

namespace GarmeFen.Core.Security;

/// <summary>
/// <see cref="IDirectoryAccess"/> instances that are presented to the outside world (to users outside the current account)
/// should use a <see cref="CachingDirectoryAccess"/> instance, since all directory operations are
/// fully cached only to guaranteed to be quick and consistent.
/// </summary>
/// <remarks>
/// Because of the heavy caching required of those instances, to save memory we want to share the actual accessors
/// but don't want memory required to grow with the number of accounts. This interface allows account specific
/// caches to share accessors and therefore keep them cached in the same 'namespace'.
/// </remarks>
public interface IConfiguredDirectoryAccess
{
	/// <summary>
	/// Shared across accounts, so results must not hold data belonging to one account.
	/// </summary>
	System.Threading.Tasks.Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken);

	System.Threading.Tasks.Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken);

	System.Threading.Tasks.Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken);

	System.Threading.Tasks.Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken);

	/// <summary>
	/// Unlike IDirectoryAccess, the user result is not declared nullable here.
	/// </summary>
	System.Threading.Tasks.Task<User> GetPelvazoUser(string userName, CancellationToken cancellationToken);

	System.Threading.Tasks.Task<User> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken);

	/// <summary>
	/// Checks whether the principal is a member of the group.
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
