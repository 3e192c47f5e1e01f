/*
 * Declares how the program looks up users and groups in a directory through the Microsoft Graph
 * SDK, returning Graph model objects. The synchronous members invite a user, check whether a user
 * is present or has accepted, and build a guest user name. The asynchronous members each take a
 * cancellation token and cover search, lookup by id or name, group members, subgroups and
 * membership checks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security
{
	public interface IMicrosoftGraphApiDirectoryAccess
	{
		/// <summary>
		/// Unlike the lookup members below, this takes no cancellation token and returns no result.
		/// </summary>
		void InviteUser(string username);
		bool IsUserPresent(string email, CancellationToken cancellationToken);
		bool HasUserAccepted(string userName, CancellationToken cancellationToken);
		string GetGuestUserName(string userName);
		/// <summary>
		/// The caller supplies the whole query as a delegate that receives the Graph client and the
		/// token, so any Graph call can run through this access object.
		/// </summary>
		Task<IEnumerable<T>> Query<T>(Func<Microsoft.Graph.GraphServiceClient, CancellationToken, Task<IEnumerable<T>>> query, CancellationToken cancellationToken);

		Task<List<Microsoft.Graph.Models.User>> FindAllUsersAsync(string searchText, CancellationToken cancellationToken);
		Task<IEnumerable<Microsoft.Graph.Models.Group>> FindAllGroupsAsync(string searchText, CancellationToken cancellationToken);
		Task<Microsoft.Graph.Models.User> GetUserByIdAsync(string objectId, CancellationToken cancellationToken);
		Task<Microsoft.Graph.Models.Group> GetGroupByIdAsync(string objectId, CancellationToken cancellationToken);
		Task<Microsoft.Graph.Models.User> GetUserByNameAsync(string username, CancellationToken cancellationToken);
		Task<Microsoft.Graph.Models.Group> GetGroupByDisplayNameAsync(string displayName, CancellationToken cancellationToken);
		Task<IEnumerable<Microsoft.Graph.Models.User>> GetAllGroupMembersAsync(Microsoft.Graph.Models.Group group, CancellationToken cancellationToken);
		Task<IEnumerable<Microsoft.Graph.Models.Group>> GetAllSubGroupsAsync(Microsoft.Graph.Models.Group group, CancellationToken cancellationToken);
		Task<bool> IsInGroupAsync(string directoryId, string groupId, CancellationToken cancellationToken);
		Task<IEnumerable<string>> GroupsAsync(string objectId, CancellationToken cancellationToken);
	}
}
