/*
 * Puts a five-minute cache in front of the Graph directory access, keyed by member name and
 * argument, so repeated user and group lookups share one Graph call. Each lookup method hands
 * Cached a delegate, and Cached stores the lookup's task, not its result, in a concurrent
 * dictionary, so callers that arrive while a lookup is still running await the same task. Results
 * of different types share one dictionary through Boxed, which turns each Task<T> into a
 * Task<object>. The underlying Graph access is built once, on first use, from the security
 * configuration.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// The Entra ID directory's Graph lookups, each answer kept for a few minutes per member and
	/// argument. The Graph access is made from the security configuration's tenant, client id
	/// and app key (as the legacy Azure AD Graph access reads them) on first use.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ICachedMicrosoftGraphApiDirectoryAccess) })]
	public class CachedMicrosoftGraphApiDirectoryAccess : ICachedMicrosoftGraphApiDirectoryAccess
	{
		private static readonly TimeSpan CacheDuration = TimeSpan.FromMinutes(5);

		private readonly Lazy<IMicrosoftGraphApiDirectoryAccess> graph;
		private readonly ConcurrentDictionary<string, (DateTime Expires, Task<object> Value)> cache = new();

		public CachedMicrosoftGraphApiDirectoryAccess(ISecurityConfiguration config, IMicrosoftGraphApiDirectoryAccessFactory factory)
		{
			// Lazy runs the factory once, so the configuration read here stays fixed for the life
			// of this single instance. In its default mode, Lazy also keeps a factory exception
			// and rethrows it on every later access.
			graph = new Lazy<IMicrosoftGraphApiDirectoryAccess>(() => factory.Create(config.OpenIdConnectTenant, config.OpenIdConnectClientId, config.OpenIdConnectAppKey));
		}

		public Task<List<Microsoft.Graph.Models.User>> FindAllUsersAsync(string searchFilter, CancellationToken cancellationToken) =>
			Cached(nameof(FindAllUsersAsync), searchFilter, () => graph.Value.FindAllUsersAsync(searchFilter, cancellationToken));

		public Task<IEnumerable<Microsoft.Graph.Models.Group>> FindAllGroupsAsync(string searchFilter, CancellationToken cancellationToken) =>
			Cached(nameof(FindAllGroupsAsync), searchFilter, () => graph.Value.FindAllGroupsAsync(searchFilter, cancellationToken));

		public Task<Microsoft.Graph.Models.User> GetUserByIdAsync(string objectId, CancellationToken cancellationToken) =>
			Cached(nameof(GetUserByIdAsync), objectId, () => graph.Value.GetUserByIdAsync(objectId, cancellationToken));

		public Task<Microsoft.Graph.Models.Group> GetGroupByIdAsync(string objectId, CancellationToken cancellationToken) =>
			Cached(nameof(GetGroupByIdAsync), objectId, () => graph.Value.GetGroupByIdAsync(objectId, cancellationToken));

		public Task<Microsoft.Graph.Models.User> GetUserByNameAsync(string userName, CancellationToken cancellationToken) =>
			Cached(nameof(GetUserByNameAsync), userName, () => graph.Value.GetUserByNameAsync(userName, cancellationToken));

		public Task<Microsoft.Graph.Models.Group> GetGroupByDisplayNameAsync(string displayName, CancellationToken cancellationToken) =>
			Cached(nameof(GetGroupByDisplayNameAsync), displayName, () => graph.Value.GetGroupByDisplayNameAsync(displayName, cancellationToken));

		// The group's Id is the key, so group must not be null, and two Group objects with the
		// same Id share one entry.
		public Task<IEnumerable<Microsoft.Graph.Models.User>> GetAllGroupMembersAsync(Microsoft.Graph.Models.Group group, CancellationToken cancellationToken) =>
			Cached(nameof(GetAllGroupMembersAsync), group.Id, () => graph.Value.GetAllGroupMembersAsync(group, cancellationToken));

		public Task<IEnumerable<Microsoft.Graph.Models.Group>> GetAllSubGroupsAsync(Microsoft.Graph.Models.Group group, CancellationToken cancellationToken) =>
			Cached(nameof(GetAllSubGroupsAsync), group.Id, () => graph.Value.GetAllSubGroupsAsync(group, cancellationToken));

		// Not kept: with group caching switched off the directory asks Graph for the membership on every call.
		public Task<bool> IsInGroupAsync(string directoryId, string groupId, CancellationToken cancellationToken) =>
			graph.Value.IsInGroupAsync(directoryId, groupId, cancellationToken);

		public Task<IEnumerable<string>> GroupsAsync(string objectId, CancellationToken cancellationToken) =>
			Cached(nameof(GroupsAsync), objectId, () => graph.Value.GroupsAsync(objectId, cancellationToken));

		/// <summary>
		/// A failed lookup is not kept: the next call asks Graph again.
		/// </summary>
		private async Task<T> Cached<T>(string member, string argument, Func<Task<T>> lookup)
		{
			// The member name keeps the same argument apart across lookups, so each key only ever
			// holds one result type and the cast below holds. A null argument concatenates as
			// empty.
			var key = member + ":" + argument;
			var now = DateTime.UtcNow;
			// An entry is reused only while it is unexpired and neither faulted nor cancelled;
			// otherwise a new lookup replaces it. For example, an entry stored at minute 0 expires
			// at minute 5: a call at minute 4 reuses it, and a call at minute 5 starts afresh
			// because the test is strictly greater.
			var entry = cache.AddOrUpdate(key,
				_ => (now + CacheDuration, Boxed(lookup)),
				(_, existing) => existing.Expires > now && !existing.Value.IsFaulted && !existing.Value.IsCanceled ? existing : (now + CacheDuration, Boxed(lookup)));
			// A shared in-flight task runs with the cancellation token of the call that started
			// it.
			return (T)await entry.Value.ConfigureAwait(false);
		}

		private static async Task<object> Boxed<T>(Func<Task<T>> lookup) => await lookup().ConfigureAwait(false);
	}
}
