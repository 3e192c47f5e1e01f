using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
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

		public async Task<IEnumerable<User>> FindAllUsers()
		{
			IEnumerable<GraphUser> allUsers = await _graph.FindAllUsersAsync(null).ConfigureAwait(false);
			return allUsers.Select(ToPelvazoUser);
		}

		public async Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter)
		{
			IEnumerable<GraphUser> users = await _graph.FindAllUsersAsync(searchFilter).ConfigureAwait(false);
			return users.Select(ToPelvazoUser);
		}

		public async Task<IEnumerable<User>> GetAllUsersInGroup(Group group)
		{
			var azGroup = await GetAzureGroup(group.Id).ConfigureAwait(false);
			// An unknown group yields an empty list rather than null.
			if (azGroup == null)
				return new List<User>();
			return (await _graph.GetAllGroupMembersAsync(azGroup).ConfigureAwait(false)).Select(ToPelvazoUser);
		}

		public async Task<IEnumerable<Group>> GetAllSubgroups(Group group)
		{
			var azGroup = await GetAzureGroup(group.Id).ConfigureAwait(false);
			if (azGroup != null)
				return (await _graph.GetAllSubGroupsAsync(azGroup).ConfigureAwait(false)).Select(ToPelvazoGroup);
			return Enumerable.Empty<Group>();
		}

		public async Task<User> GetPelvazoUser(string userName)
		{
			// Null or empty names return null without querying the directory.
			if (userName.IsNullOrEmpty())
				return null;
			var azureUser = await _graph.GetUserByNameAsync(userName).ConfigureAwait(false);
			return azureUser == null ? null : ToPelvazoUser(azureUser);
		}

		public async Task<User> GetPelvazoUser(IIdentity userId)
		{
			if (userId is ClaimsIdentity claimsIdentity)
			{
				if (claimsIdentity.HasClaim(c => c.Type == "http://schemas.microsoft.com/identity/claims/objectidentifier" || c.Type == "oid"))
				{
					// The object id claim is preferred; the short "oid" claim is read only when
					// that comes back empty.
					var id = claimsIdentity.ObjectId().NullIfEmpty() ??
					         claimsIdentity.Claims.FirstOrDefault(c => c.Type == "oid")?.Value;
					var user = await _graph.GetUserByIdAsync(id).ConfigureAwait(false);
					// When no user is found by object id, the lookup falls back to the identity
					// name.
					return user != null ? ToPelvazoUser(user): await GetPelvazoUser(userId.Name).ConfigureAwait(false);
				}
			}
			return await GetPelvazoUser(userId.Name).ConfigureAwait(false);
		}

        public async Task<bool> IsInGroup(SecurityPrincipal principal, Group group)
		{
            // Only claims-based principals and groups with an object id can match; anything else
            // is reported as not a member.
            if (principal.Id is ClaimsId claimsId &&
                group.Id is ClaimsId groupId && groupId.ObjectId != null)
            {
	            // With group caching on, membership is checked against the user's cached group
	            // list instead of a per-call directory query.
	            return CoreSwitch.CacheAzureADGroups.Enabled
		            ? (await _graph.GroupsAsync(claimsId.ObjectId).ConfigureAwait(false)).Contains(groupId.ObjectId)
		            : await _graph.IsInGroupAsync(claimsId.ObjectId, groupId.ObjectId).ConfigureAwait(false);
            }
            return false;
        }

		public async Task<IEnumerable<Group>> FindGroupsByName(string filter)
		{
			IEnumerable<Microsoft.Graph.Models.Group> allGroups = await _graph.FindAllGroupsAsync(filter).ConfigureAwait(false);
			return allGroups.Select(ToPelvazoGroup);
		}

		public async Task<IEnumerable<Group>> FindAllGroups()
		{
			IEnumerable<Microsoft.Graph.Models.Group> allGroups = await _graph.FindAllGroupsAsync(null).ConfigureAwait(false);
			return allGroups.Select(ToPelvazoGroup);
		}

		public async Task<Group> GetGroup(object groupId)
		{
			var azureGroup = await GetAzureGroup(groupId).ConfigureAwait(false);
			return azureGroup == null ? null : ToPelvazoGroup(azureGroup);
		}

		/// <summary>
		///     Tries to retrieve an Azure AD oject from a string or ClaimsId
		/// </summary>
		private async Task<Microsoft.Graph.Models.Group> GetAzureGroup(object groupId)
		{
			// A ClaimsId is looked up by object id, a string by display name; any other type gives
			// null.
			switch (groupId)
			{
				case ClaimsId claimsId:
					return await _graph.GetGroupByIdAsync(claimsId.ObjectId).ConfigureAwait(false);
				case string displayName:
					return await _graph.GetGroupByDisplayNameAsync(displayName).ConfigureAwait(false);
				default:
					return null;
			}
		}

		#endregion IDirectoryAccess

		#region Helpers

		private User ToPelvazoUser(GraphUser user)
		{
			string name = user.DisplayName;
			string logonName = user.UserPrincipalName;
			// Both logon name and email come from the user principal name; the Mail value is
			// passed separately.
			string email = user.UserPrincipalName;
			object id = new ClaimsId
			{
				ObjectId = user.Id,
				OriginalIssuer = TenantId,
                Name = user.UserPrincipalName,
            };
			// Mail is used when present, otherwise the first of OtherMails, which may still be
			// null.
			return new User(name, logonName, email, id, user.Mail.NullIfEmpty() ?? user.OtherMails?.FirstOrDefault());
		}

		private Group ToPelvazoGroup(Microsoft.Graph.Models.Group group)
		{
			// Display name fills both name fields of the group.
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
		/// Format string; the tenant is put in place of {0}.
		/// </summary>
		public static string Authority => "https://login.microsoftonline.com/{0}";

		#endregion Helpers
	}
}
