namespace GarmeFen.Core.Security
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;
	using Pelvazo.Attributes;
	using GarmeFen.Core.Persistence;
	using GarmeFen.Core.UpgradeService;
	using Pelvazo.Collections;
	using Pelvazo.Serialization;
	using PrincipalType = GarmeFen.Core.UpgradeService.PrincipalType;

	[Serializable]
	public class UserRoleMapping
	{
		public class RoleMapping
		{
			public SecurityPrincipal Principal { get; set; }
			public PersistedRoleList Roles { get; set; }
		}

		[Serializable]
		public class PersistedRoleList: List<PersistedObjectReference<Role>>
		{
			/// <summary>
			/// Keeps only roles whose Id is in the given set; an empty set removes every role.
			/// </summary>
			public void RemoveUnsupportedRoles(IEnumerable<Guid> roles)
			{
				// we are generating this on the server side and letting the client render it.
				//  to avoid causing the user to see an odd role that they don't understand,
				//  we are removing those roles that are not compatible with the client.
				//  this at least allows them to work with the roles that they can have on the client
				RemoveAll(r => !roles.Contains(r.Id));
			}
		}

		/// <summary>
		/// Keys use SecurityPrincipal equality, so principals with the same Id share one entry.
		/// </summary>
		private readonly ConcurrentDictionary<SecurityPrincipal, PersistedRoleList> _roleMapping = new ConcurrentDictionary<SecurityPrincipal, PersistedRoleList>();

		public IEnumerable<PersistedObjectReference<Role>> this[SecurityPrincipal user]
		{
			get
			{
				if(user == null)
					throw new ArgumentNullException("user");

				// A user with no entry gets a new empty set each call; adding to it does not
				// register the user.
				return _roleMapping.TryGetValue(user, out var roles) ? roles : new HashSet<PersistedObjectReference<Role>>();
			}
		}

		/// <summary>
		///   Gets the users that have roles assigned to them.
		/// </summary>
		public IEnumerable<SecurityPrincipal> Users
		{
			get { return _roleMapping.Keys; }
		}

		/// <summary>
		///   Maps the specified user to the given role.
		/// </summary>
		/// <param name = "user">The user.</param>
		/// <param name = "roleReference">The role.</param>
		/// <exception cref = "ArgumentNullException">Thrown when any of the parameters is null.</exception>
		public void AddRole(SecurityPrincipal user, PersistedObjectReference<Role> roleReference)
		{
			if(user == null)
				throw new ArgumentNullException("user");
			if(roleReference == null)
				throw new ArgumentNullException("roleReference");

			// The check and add are separate steps, so concurrent callers rely on TryAdd in
			// AddUserIfNew to avoid replacing a list.
			if(!_roleMapping.ContainsKey(user))
				AddUserIfNew(user);

			// The role list itself is a plain List and is not synchronized; concurrent adds for
			// one user are not protected.
			if(!_roleMapping[user].Contains(roleReference))
				_roleMapping[user].Add(roleReference);
		}

		public void AddRoles(SecurityPrincipal user, IEnumerable<Role> roles)
		{
			if(user == null)
				throw new ArgumentNullException("user");
			if(roles == null)
				throw new ArgumentNullException("roles");

			foreach(var role in roles)
				AddRole(user, (PersistedObjectReference<Role>)role);
		}

		/// <summary>
		/// Leaves the user registered with exactly the given roles, including an empty list when
		/// roles is empty.
		/// </summary>
		public void InitRoles(SecurityPrincipal user, IEnumerable<Role> roles)
		{
			AddUserIfNew(user);
			ClearUsersRoles(user);
			AddRoles(user, roles);
		}

		/// <summary>
		///   Removes all the roles from that user.
		/// </summary>
		/// <param name = "user">The user.</param>
		/// <exception cref = "ArgumentNullException">Thrown when the user is null.</exception>
		public void ClearUsersRoles(SecurityPrincipal user)
		{
			if(user == null)
				throw new ArgumentNullException("user");

			if(_roleMapping.TryGetValue(user, out var value))
				value.Clear();
		}

		/// <summary>
		///   Adds the user if not already added.
		/// </summary>
		/// <param name = "user">The user.</param>
		/// <exception cref = "ArgumentNullException">Thrown when the user is null.</exception>
		public void AddUserIfNew(SecurityPrincipal user)
		{
			if(user == null)
				throw new ArgumentNullException("user");

			if(!_roleMapping.ContainsKey(user))
				_roleMapping.TryAdd(user, new PersistedRoleList());
		}

		/// <summary>
		///   Removes the role mapping for the user.
		/// </summary>
		/// <param name = "user">The user to remove.</param>
		/// <exception cref = "ArgumentNullException">Thrown when the user is null.</exception>
		public void RemoveUser(SecurityPrincipal user)
		{
			if(user == null)
				throw new ArgumentNullException("user");

			_roleMapping.TryRemove(user, out _);
		}

		#region Used for Serialization Only

		private IDictionary<SecurityPrincipal, PersistedRoleList> MappingDictionary
		{
			get { return _roleMapping; }
		}

		public RoleMapping[] SerializableRoleMappings
		{
			[ForXmlSerializationOnly]
			get
			{
				return MappingDictionary
						.Select(m => new RoleMapping { Principal = m.Key, Roles = m.Value })
						.ToArray();
			}
			[ForXmlSerializationOnly]
			set
			{
				// Replaces all mappings; for duplicate principals in the input only the first is
				// kept.
				_roleMapping.Clear();
				foreach(RoleMapping mapping in value)
					_roleMapping.TryAdd(mapping.Principal, mapping.Roles);
			}
		}

		#endregion

		public void RemoveDeletedRoles(IEnumerable<Role> availableRoles)
		{
			var availableRoleIds = availableRoles.Select(r => r.Id).ToArray();
			_roleMapping.Values.ForEach(rl => rl.RemoveUnsupportedRoles(availableRoleIds));
		}
	}
}
