/*
 * Resolves a security-group member to directory users, first by username and then by email
 * address, where either one may name a group that expands to its users.
 * DirectoryAccessUserResolver loads all groups and all users at most once per instance through
 * Lazy tasks and searches them in memory. CachingUserResolver wraps any resolver and keeps one
 * task per member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.DataSource.Security;
using Serilog;

namespace ObmeDor.UI.Controllers.Helper
{
	public class DirectoryAccessUserResolver : IUserResolver
	{
		private readonly IDirectoryAccess _directoryAccess;
		/// <summary>
		/// Wrapping the Task in Lazy means the first caller starts the directory query and later
		/// callers await that same task.
		/// </summary>
		private readonly Lazy<Task<IReadOnlyList<Group>>> _allGroups;
		private readonly Lazy<Task<IReadOnlyList<User>>> _allUsers;

		public DirectoryAccessUserResolver(IDirectoryAccess directoryAccess)
		{
			_directoryAccess = directoryAccess;

			_allGroups = new Lazy<Task<IReadOnlyList<Group>>>(async () => (await _directoryAccess.FindAllGroups(CancellationToken.None).ConfigureAwait(false)).ToList());
			_allUsers = new Lazy<Task<IReadOnlyList<User>>>(async () => (await _directoryAccess.FindAllUsers(CancellationToken.None).ConfigureAwait(false)).ToList());
		}

		public async Task<IReadOnlyList<User>> Users(SecurityGroupMember memberName)
		{
			var resolvedUsers = await ResolveUserByUsername(memberName).ConfigureAwait(false);
			// Email is tried only when the username lookup yields nothing. For example, a member
			// whose name matches no group or user, but whose email matches a group, gets that
			// group's users.
			return resolvedUsers.Any() ? resolvedUsers : await ResolveUserByEmail(memberName).ConfigureAwait(false);
		}

		private async Task<IReadOnlyList<User>> ResolveUserByEmail(SecurityGroupMember member)
		{
			if (member.EmailAddress == null)
			{
				return new List<User>();
			}

			// Groups are checked before users; emails are compared case-insensitively and entries
			// without an email are skipped.
			var group = (await _allGroups.Value.ConfigureAwait(false)).FirstOrDefault(g => g.Email != null && g.Email.Equals(member.EmailAddress, System.StringComparison.OrdinalIgnoreCase));
			if (group != null)
			{
				return (await _directoryAccess.GetAllUsersInGroup(group, CancellationToken.None).ConfigureAwait(false)).ToList();
			}

			var user = (await _allUsers.Value.ConfigureAwait(false)).FirstOrDefault(u => u.Email != null && u.Email.Equals(member.EmailAddress, System.StringComparison.OrdinalIgnoreCase));
			if (user == null)
			{
#pragma warning disable CA2254 // Template should be a static expression
				Log.Verbose("Failed to resolve member by email address {member}", member);
#pragma warning restore CA2254 // Template should be a static expression
			}
			return user.ToEnumerable();
		}

		private async Task<IReadOnlyList<User>> ResolveUserByUsername(SecurityGroupMember member)
		{
			// A group match wins, and the member is then expanded to every user in that group.
			var group = (await _allGroups.Value.ConfigureAwait(false)).FirstOrDefault(g => g.UserId.Equals(member.UserName, System.StringComparison.OrdinalIgnoreCase));
			if (group != null)
			{
				return (await _directoryAccess.GetAllUsersInGroup(group, CancellationToken.None).ConfigureAwait(false)).ToList();
			}

			// When the cached user list has no match, the directory is asked directly for the user
			// by name.
			var user = (await _allUsers.Value.ConfigureAwait(false)).FirstOrDefault(u => u.UserId.Equals(member.UserName, System.StringComparison.OrdinalIgnoreCase)) ??
			           await _directoryAccess.GetPelvazoUser(member.UserName, CancellationToken.None).ConfigureAwait(false);
			if (user == null)
			{
#pragma warning disable CA2254 // Template should be a static expression
				Log.Verbose("Failed to resolve member by username {member}", member);
#pragma warning restore CA2254 // Template should be a static expression
			}
			return user.ToEnumerable();
		}
	}

	public class CachingUserResolver : IUserResolver
	{
		private readonly IUserResolver _innerResolver;
		/// <summary>
		/// Keyed by SecurityGroupMember with the default comparer, so cache hits depend on that
		/// type's equality. The dictionary stores tasks, not results.
		/// </summary>
		private readonly IDictionary<SecurityGroupMember, Task<IReadOnlyList<User>>> _resolvedCache;

		public CachingUserResolver(IUserResolver innerResolver)
		{
			_innerResolver = innerResolver;
			_resolvedCache = new Dictionary<SecurityGroupMember, Task<IReadOnlyList<User>>>();
		}

		public Task<IReadOnlyList<User>> Users(SecurityGroupMember memberName)
		{
			return _resolvedCache.GetOrCreateNew(memberName, m=>_innerResolver.Users(m));
		}
	}
}
