/*
 * Provides asynchronous Microsoft Graph lookups for users and groups, each taking a cancellation
 * token and returning Graph SDK model types. The ten members match the ten lookup members of
 * IMicrosoftGraphApiDirectoryAccess. That interface adds invitation, presence, guest-name and
 * generic query calls on top.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security
{
	public interface IUncachedMicrosoftGraphApiDirectoryAccess
	{
		/// <summary>
		/// Users come back as a List, while groups come back as an IEnumerable.
		/// </summary>
		Task<List<Microsoft.Graph.Models.User>> FindAllUsersAsync(string searchFilter, CancellationToken cancellationToken);
		Task<IEnumerable<Microsoft.Graph.Models.Group>> FindAllGroupsAsync(string searchFilter, CancellationToken cancellationToken);
		Task<Microsoft.Graph.Models.User> GetUserByIdAsync(string objectId, CancellationToken cancellationToken);
		Task<Microsoft.Graph.Models.Group> GetGroupByIdAsync(string objectId, CancellationToken cancellationToken);
		Task<Microsoft.Graph.Models.User> GetUserByNameAsync(string userName, CancellationToken cancellationToken);
		Task<Microsoft.Graph.Models.Group> GetGroupByDisplayNameAsync(string displayName, CancellationToken cancellationToken);
		Task<IEnumerable<Microsoft.Graph.Models.User>> GetAllGroupMembersAsync(Microsoft.Graph.Models.Group group, CancellationToken cancellationToken);
		Task<IEnumerable<Microsoft.Graph.Models.Group>> GetAllSubGroupsAsync(Microsoft.Graph.Models.Group group, CancellationToken cancellationToken);
		/// <summary>
		/// Ids are plain strings here, unlike the Group objects taken by the two members above.
		/// </summary>
		Task<bool> IsInGroupAsync(string directoryId, string groupId, CancellationToken cancellationToken);
		Task<IEnumerable<string>> GroupsAsync(string objectId, CancellationToken cancellationToken);
	}
}
