/*
 * Asynchronous Microsoft Graph directory access. It searches users and groups by filter, gets a
 * user or group by id or name, lists a group's member users and subgroups, tests group membership,
 * and lists an object's groups.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security;

public interface ICachedMicrosoftGraphApiDirectoryAccess
{
	/// <summary>
	/// Returns a List, while the other multi-result methods return IEnumerable.
	/// </summary>
	Task<List<Microsoft.Graph.Models.User>> FindAllUsersAsync(string searchFilter, CancellationToken cancellationToken);

	Task<IEnumerable<Microsoft.Graph.Models.Group>> FindAllGroupsAsync(string searchFilter, CancellationToken cancellationToken);

	Task<Microsoft.Graph.Models.User> GetUserByIdAsync(string objectId, CancellationToken cancellationToken);

	Task<Microsoft.Graph.Models.Group> GetGroupByIdAsync(string objectId, CancellationToken cancellationToken);

	Task<Microsoft.Graph.Models.User> GetUserByNameAsync(string userName, CancellationToken cancellationToken);

	Task<Microsoft.Graph.Models.Group> GetGroupByDisplayNameAsync(string displayName, CancellationToken cancellationToken);

	/// <summary>
	/// Members come back typed as Graph users only.
	/// </summary>
	Task<IEnumerable<Microsoft.Graph.Models.User>> GetAllGroupMembersAsync(Microsoft.Graph.Models.Group group, CancellationToken cancellationToken);

	Task<IEnumerable<Microsoft.Graph.Models.Group>> GetAllSubGroupsAsync(Microsoft.Graph.Models.Group group, CancellationToken cancellationToken);

	/// <summary>
	/// Takes plain string ids for both the member and the group.
	/// </summary>
	Task<bool> IsInGroupAsync(string directoryId, string groupId, CancellationToken cancellationToken);

	Task<IEnumerable<string>> GroupsAsync(string objectId, CancellationToken cancellationToken);
}
