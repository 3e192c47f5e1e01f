/*
 * Wraps one GraphServiceClient that every request goes through. Searches build OData filters in
 * which each value passes through Quoted, and AllPages reads every page of a result into a list.
 * Lookups by id or name go through NullIfNotFound, which turns a 404 into null. The synchronous
 * invitation and guest members block on their async request with GetAwaiter().GetResult(), and
 * they find users by mail or user principal name through UserByMail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Graph.DirectoryObjects.Item.CheckMemberGroups;
using Microsoft.Graph.DirectoryObjects.Item.GetMemberGroups;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;

namespace GarmeFen.Core.Security
{
	using GraphUser = Microsoft.Graph.Models.User;
	using GraphGroup = Microsoft.Graph.Models.Group;

	/// <summary>
	/// Directory access through the Microsoft Graph service client (package Microsoft.Graph): each
	/// member is one Graph request (paged results read to the end), made on every call. The
	/// directory itself (Entra ID) is the host these calls go to.
	/// </summary>
	public class MicrosoftGraphApiDirectoryAccess : IMicrosoftGraphApiDirectoryAccess
	{
		// Graph asks for a redirect target on every invitation; the invited user is sent to the
		// My Apps portal after accepting.
		private const string InviteRedirectUrl = "https://myapps.microsoft.com";

		private readonly GraphServiceClient client;

		public MicrosoftGraphApiDirectoryAccess(GraphServiceClient client)
		{
			this.client = client;
		}

		public void InviteUser(string username)
		{
			// Blocks until Graph answers, and any failure is thrown as is rather than wrapped in
			// an AggregateException. SendInvitationMessage false tells Graph not to send the
			// invitation mail itself.
			client.Invitations.PostAsync(new Invitation
			{
				InvitedUserEmailAddress = username,
				InviteRedirectUrl = InviteRedirectUrl,
				SendInvitationMessage = false
			}).GetAwaiter().GetResult();
		}

		/// <summary>
		/// True when any user's mail or user principal name equals the given text (see UserByMail).
		/// </summary>
		public bool IsUserPresent(string email, CancellationToken cancellationToken) =>
			UserByMail(email, cancellationToken).GetAwaiter().GetResult() != null;

		/// <summary>
		/// A guest has accepted once its external user state reads "Accepted"; an unknown user has
		/// not.
		/// </summary>
		public bool HasUserAccepted(string userName, CancellationToken cancellationToken) =>
			string.Equals(UserByMail(userName, cancellationToken).GetAwaiter().GetResult()?.ExternalUserState, "Accepted", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// The user principal name the directory gave the guest for this e-mail address, or the
		/// name itself when the directory has no such user.
		/// </summary>
		public string GetGuestUserName(string userName) =>
			UserByMail(userName, CancellationToken.None).GetAwaiter().GetResult()?.UserPrincipalName ?? userName;

		/// <summary>
		/// Hands the caller's delegate this client, so the caller shapes the request and does its
		/// own paging.
		/// </summary>
		public Task<IEnumerable<T>> Query<T>(Func<GraphServiceClient, CancellationToken, Task<IEnumerable<T>>> query, CancellationToken cancellationToken) =>
			query(client, cancellationToken);

		public async Task<List<GraphUser>> FindAllUsersAsync(string searchText, CancellationToken cancellationToken)
		{
			var response = await client.Users.GetAsync(r =>
			{
				// A null or empty search sends no filter, so every user is listed. Searching "ann"
				// sends startswith(displayName,'ann') or startswith(userPrincipalName,'ann') or
				// startswith(mail,'ann').
				if (!string.IsNullOrEmpty(searchText))
					r.QueryParameters.Filter = StartsWithFilter(searchText, "displayName", "userPrincipalName", "mail");
			}, cancellationToken).ConfigureAwait(false);
			// A null first response gives an empty list (see AllPages).
			return await AllPages<GraphUser, UserCollectionResponse>(response, cancellationToken).ConfigureAwait(false);
		}

		public async Task<IEnumerable<GraphGroup>> FindAllGroupsAsync(string searchText, CancellationToken cancellationToken)
		{
			var response = await client.Groups.GetAsync(r =>
			{
				if (!string.IsNullOrEmpty(searchText))
					r.QueryParameters.Filter = StartsWithFilter(searchText, "displayName");
			}, cancellationToken).ConfigureAwait(false);
			return await AllPages<GraphGroup, GroupCollectionResponse>(response, cancellationToken).ConfigureAwait(false);
		}

		public Task<GraphUser> GetUserByIdAsync(string objectId, CancellationToken cancellationToken) =>
			NullIfNotFound(() => client.Users[objectId].GetAsync(cancellationToken: cancellationToken));

		public Task<GraphGroup> GetGroupByIdAsync(string objectId, CancellationToken cancellationToken) =>
			NullIfNotFound(() => client.Groups[objectId].GetAsync(cancellationToken: cancellationToken));

		/// <summary>
		/// Graph takes a user principal name wherever it takes a user's object id.
		/// </summary>
		public Task<GraphUser> GetUserByNameAsync(string username, CancellationToken cancellationToken) =>
			NullIfNotFound(() => client.Users[username].GetAsync(cancellationToken: cancellationToken));

		public async Task<GraphGroup> GetGroupByDisplayNameAsync(string displayName, CancellationToken cancellationToken)
		{
			// Reads only the first page and takes its first match. With duplicate display names,
			// the result is whichever group Graph lists first, and it is null when no group
			// matches.
			var response = await client.Groups.GetAsync(r => r.QueryParameters.Filter = $"displayName eq {Quoted(displayName)}", cancellationToken).ConfigureAwait(false);
			return response?.Value?.FirstOrDefault();
		}

		public async Task<IEnumerable<GraphUser>> GetAllGroupMembersAsync(GraphGroup group, CancellationToken cancellationToken)
		{
			// The members segment lists the group's direct members, and the GraphUser cast keeps
			// only the users among them; nested groups are read separately through
			// GetAllSubGroupsAsync.
			var response = await client.Groups[group.Id].Members.GraphUser.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
			return await AllPages<GraphUser, UserCollectionResponse>(response, cancellationToken).ConfigureAwait(false);
		}

		public async Task<IEnumerable<GraphGroup>> GetAllSubGroupsAsync(GraphGroup group, CancellationToken cancellationToken)
		{
			var response = await client.Groups[group.Id].Members.GraphGroup.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
			return await AllPages<GraphGroup, GroupCollectionResponse>(response, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Transitive membership, as Graph's checkMemberGroups answers it.
		/// </summary>
		public async Task<bool> IsInGroupAsync(string directoryId, string groupId, CancellationToken cancellationToken)
		{
			var response = await client.DirectoryObjects[directoryId].CheckMemberGroups.PostAsCheckMemberGroupsPostResponseAsync(
				new CheckMemberGroupsPostRequestBody { GroupIds = new List<string> { groupId } }, cancellationToken: cancellationToken).ConfigureAwait(false);
			// A null response, or a list without the group id, gives false.
			return response?.Value?.Contains(groupId) == true;
		}

		public async Task<IEnumerable<string>> GroupsAsync(string objectId, CancellationToken cancellationToken)
		{
			// SecurityEnabledOnly false asks for every group type, not only security groups. A
			// null response gives an empty list.
			var response = await client.DirectoryObjects[objectId].GetMemberGroups.PostAsGetMemberGroupsPostResponseAsync(
				new GetMemberGroupsPostRequestBody { SecurityEnabledOnly = false }, cancellationToken: cancellationToken).ConfigureAwait(false);
			return response?.Value ?? new List<string>();
		}

		private async Task<GraphUser> UserByMail(string email, CancellationToken cancellationToken)
		{
			var response = await client.Users.GetAsync(r =>
			{
				r.QueryParameters.Filter = $"mail eq {Quoted(email)} or userPrincipalName eq {Quoted(email)}";
				// Select limits the returned user to these four properties, which are the only
				// ones its callers read: UserPrincipalName for GetGuestUserName and
				// ExternalUserState for HasUserAccepted. Any other property stays null.
				r.QueryParameters.Select = new[] { "id", "mail", "userPrincipalName", "externalUserState" };
			}, cancellationToken).ConfigureAwait(false);
			// The first match on the first page, or null when nothing matches.
			return response?.Value?.FirstOrDefault();
		}

		private async Task<List<TEntity>> AllPages<TEntity, TCollectionPage>(TCollectionPage firstPage, CancellationToken cancellationToken)
			where TCollectionPage : BaseCollectionPaginationCountResponse, new()
		{
			var items = new List<TEntity>();
			if (firstPage == null)
				return items;
			var iterator = PageIterator<TEntity, TCollectionPage>.CreatePageIterator(client, firstPage, item =>
			{
				items.Add(item);
				// Returning true tells the iterator to keep going, so items from every page, not
				// just the first, are collected.
				return true;
			});
			await iterator.IterateAsync(cancellationToken).ConfigureAwait(false);
			return items;
		}

		private static async Task<T> NullIfNotFound<T>(Func<Task<T>> request) where T : class
		{
			try
			{
				// Only an ODataError with status 404 becomes null; every other failure, including
				// a cancellation, propagates to the caller.
				return await request().ConfigureAwait(false);
			}
			catch (ODataError e) when (e.ResponseStatusCode == 404)
			{
				return null;
			}
		}

		/// <summary>
		/// For the text "o'neil" and the properties displayName and mail, this gives
		/// startswith(displayName,'o''neil') or startswith(mail,'o''neil').
		/// </summary>
		private static string StartsWithFilter(string text, params string[] properties) =>
			string.Join(" or ", properties.Select(p => $"startswith({p},{Quoted(text)})"));

		// An OData string literal: single quotes doubled inside.
		private static string Quoted(string value) => "'" + value.Replace("'", "''") + "'";
	}
}
