/*
 * Implements IDirectoryAccess over a cached Microsoft Graph directory source, turning Graph users
 * and groups into the application's User and Group types. Each public method forwards to the
 * injected graph access and then maps the results through ToPelvazoUser or ToPelvazoGroup. Both
 * mappers tag every ClaimsId with the tenant read from the security configuration. Group-based
 * calls first resolve the given group id through GetAzureGroup, which accepts a ClaimsId or a
 * display name. Mapping uses Select, so it runs lazily each time a returned sequence is
 * enumerated, not when the task completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.Graph.Models;
using Pelvazo.Text;
using GraphUser = Microsoft.Graph.Models.User;

namespace GarmeFen.Core.Security
{
	[SingleInstance(AsImplementedInterfaces = false)]
	public class AzureADMicrosoftGraphDirectoryAccess : IDirectoryAccess
	{
		private ISecurityConfiguration _config;
		private ICachedMicrosoftGraphApiDirectoryAccess _graph;

		public AzureADMicrosoftGraphDirectoryAccess(ISecurityConfiguration config, ICachedMicrosoftGraphApiDirectoryAccess graph)
		{
			_config = config;
			_graph = graph;
		}

		#region IDirectoryAccess

		/// <summary>
		/// Passing a null filter to FindAllUsersAsync is how all users are requested;
		/// FindPelvazoUsersByName passes the caller's filter instead.
		/// </summary>
		public async Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken)
		{
			IEnumerable<GraphUser> allUsers = await _graph.FindAllUsersAsync(null, cancellationToken).ConfigureAwait(false);
			return allUsers.Select(ToPelvazoUser);
		}

		public async Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken)
		{
			IEnumerable<GraphUser> users = await _graph.FindAllUsersAsync(searchFilter, cancellationToken).ConfigureAwait(false);
			return users.Select(ToPelvazoUser);
		}

		/// <summary>
		/// An id that resolves to no group gives an empty list rather than null, so callers can
		/// enumerate the result directly.
		/// </summary>
		public async Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken)
		{
			var azGroup = await GetAzureGroup(group.Id, cancellationToken).ConfigureAwait(false);
			if (azGroup == null)
				return new List<User>();
			return (await _graph.GetAllGroupMembersAsync(azGroup, cancellationToken).ConfigureAwait(false)).Select(ToPelvazoUser);
		}

		public async Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken)
		{
			var azGroup = await GetAzureGroup(group.Id, cancellationToken).ConfigureAwait(false);
			if (azGroup != null)
				return (await _graph.GetAllSubGroupsAsync(azGroup, cancellationToken).ConfigureAwait(false)).Select(ToPelvazoGroup);
			return Enumerable.Empty<Group>();
		}

		/// <summary>
		/// A null or empty name returns null without querying the graph.
		/// </summary>
		public async Task<User> GetPelvazoUser(string userName, CancellationToken cancellationToken)
		{
			if (userName.IsNullOrEmpty())
				return null;
			var azureUser = await _graph.GetUserByNameAsync(userName, cancellationToken).ConfigureAwait(false);
			return azureUser == null ? null : ToPelvazoUser(azureUser);
		}

		/// <summary>
		/// Prefers the object id claim, in either its long or short type, and falls back to a
		/// lookup by name when there is no such claim or no user matches it.
		/// </summary>
		public async Task<User> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken)
		{
			if (userId is ClaimsIdentity claimsIdentity)
			{
				if (claimsIdentity.HasClaim(c => c.Type == "http://schemas.microsoft.com/identity/claims/objectidentifier" || c.Type == "oid"))
				{
					// When ObjectId() yields an empty string, NullIfEmpty turns it into null, so
					// the value of the first short oid claim is used instead.
					var id = claimsIdentity.ObjectId().NullIfEmpty() ??
					         claimsIdentity.Claims.FirstOrDefault(c => c.Type == "oid")?.Value;
					var user = await _graph.GetUserByIdAsync(id, cancellationToken).ConfigureAwait(false);
					return user != null ? ToPelvazoUser(user): await GetPelvazoUser(userId.Name, cancellationToken).ConfigureAwait(false);
				}
			}
			return await GetPelvazoUser(userId.Name, cancellationToken).ConfigureAwait(false);
		}

        /// <summary>
        /// Returns false unless both ids are ClaimsId values and the group has an object id. The
        /// switch then chooses between checking the user's fetched group list and asking for
        /// membership directly.
        /// </summary>
        public async Task<bool> IsInGroup(SecurityPrincipal principal, Group group, CancellationToken cancellationToken)
		{
            if (principal.Id is ClaimsId claimsId &&
                group.Id is ClaimsId groupId && groupId.ObjectId != null)
            {
	            return CoreSwitch.CacheAzureADGroups.Enabled
		            ? (await _graph.GroupsAsync(claimsId.ObjectId, cancellationToken).ConfigureAwait(false)).Contains(groupId.ObjectId)
		            : await _graph.IsInGroupAsync(claimsId.ObjectId, groupId.ObjectId, cancellationToken).ConfigureAwait(false);
            }
            return false;
        }

		public async Task<IEnumerable<Group>> FindGroupsByName(string filter, CancellationToken cancellationToken)
		{
			IEnumerable<Microsoft.Graph.Models.Group> allGroups = await _graph.FindAllGroupsAsync(filter, cancellationToken).ConfigureAwait(false);
			return allGroups.Select(ToPelvazoGroup);
		}

		public async Task<IEnumerable<Group>> FindAllGroups(CancellationToken cancellationToken)
		{
			IEnumerable<Microsoft.Graph.Models.Group> allGroups = await _graph.FindAllGroupsAsync(null, cancellationToken).ConfigureAwait(false);
			return allGroups.Select(ToPelvazoGroup);
		}

		public async Task<Group> GetGroup(object groupId, CancellationToken cancellationToken)
		{
			var azureGroup = await GetAzureGroup(groupId, cancellationToken).ConfigureAwait(false);
			return azureGroup == null ? null : ToPelvazoGroup(azureGroup);
		}

		/// <summary>
		///     Tries to retrieve an Azure AD oject from a string or ClaimsId
		/// </summary>
		private async Task<Microsoft.Graph.Models.Group> GetAzureGroup(object groupId, CancellationToken cancellationToken)
		{
			// A ClaimsId is looked up by object id and a string by display name; null or any other
			// type gives null.
			switch (groupId)
			{
				case ClaimsId claimsId:
					return await _graph.GetGroupByIdAsync(claimsId.ObjectId, cancellationToken).ConfigureAwait(false);
				case string displayName:
					return await _graph.GetGroupByDisplayNameAsync(displayName, cancellationToken).ConfigureAwait(false);
				default:
					return null;
			}
		}

		#endregion IDirectoryAccess

		#region Helpers

		/// <summary>
		/// Logon name and email both come from the user principal name; the contact mail falls back
		/// to the first other mail when Mail is null or empty.
		/// </summary>
		private User ToPelvazoUser(GraphUser user)
		{
			string name = user.DisplayName;
			string logonName = user.UserPrincipalName;
			string email = user.UserPrincipalName;
			object id = new ClaimsId
			{
				ObjectId = user.Id,
				OriginalIssuer = TenantId,
                Name = user.UserPrincipalName,
            };
			return new User(name, logonName, email, id, user.Mail.NullIfEmpty() ?? user.OtherMails?.FirstOrDefault());
		}

		/// <summary>
		/// Name and display name are both set from the Graph display name.
		/// </summary>
		private Group ToPelvazoGroup(Microsoft.Graph.Models.Group group)
		{
			return new Group(
                group.DisplayName,
				group.DisplayName,
				new ClaimsId
				{
					ObjectId = group.Id, Name = group.DisplayName, OriginalIssuer = TenantId
				});
		}

		private string TenantId => _config.OpenIdConnectTenant;

		/// <summary>
		/// A format template whose placeholder takes a tenant; nothing in this class reads it.
		/// </summary>
		public static string Authority => "https://login.microsoftonline.com/{0}";

		#endregion Helpers
	}
}
