/*
 * Resolves and classifies the user the current code runs as. CurrentUser returns the built-in
 * system user inside a system context with no identity, otherwise a per-user cached entry,
 * otherwise the result of UserFromIdentity, which it then caches. UserFromIdentity maps built-in
 * identities to their fixed users before asking directory access. The flag read by CurrentUser is
 * set by SystemUserContext while its nesting count is above zero. The Is* checks classify a
 * principal by the runtime type of its Id or by equality with a built-in user's Id.
 */
#region Using Directives

using System.Security.Principal;

#endregion

namespace GarmeFen.Core.Security
{
	using System;
	using System.Collections.Generic;
	using System.DirectoryServices.AccountManagement;
	using System.Threading;
	using System.Xml.Serialization;
	using Pelvazo.Attributes;
	using GarmeFen.Core.ApiIntegration;
	using GarmeFen.Core.Persistence;
	using GarmeFen.Core.UpgradeService;
	using Pelvazo.Caching;
	using Pelvazo.Logging;
	using Pelvazo.Security;
	using Pelvazo.Utilities;
	using PrincipalType = GarmeFen.Core.UpgradeService.PrincipalType;

	/// <summary>
	///   Contains a set of properties describing a single unique security principal.
	/// </summary>
	[Serializable, XmlRoot(Namespace = "urn:Schemas-Pelvazo-BI-Policy"), NoAutomaticRegistration]
	public class User: SecurityPrincipal
	{
		/// <summary>
		/// Key of the per-user cache entry, built from the namespace plus ".User".
		/// </summary>
		public static readonly string UserCacheKey = typeof(User).Namespace + ".User";

		/// <summary>
		/// AsyncLocal, so each async flow keeps its own value and continuations inherit the value
		/// set earlier in that flow.
		/// </summary>
		private static readonly AsyncLocal<bool> _currentUserIsSystem = new AsyncLocal<bool>();

		public User()
		{}

		public User(string name, string displayId, string userId, object id, string email = null) : base(name, displayId, userId, id, email)
		{}

		public static bool IsAvailable
		{
			// Reading CurrentUser here can itself populate the cache as a side effect.
			get { return IdentityProvider.Current.HasIdentity && (SecurityPrincipal)CurrentUser != null; }
		}

		/// <summary>
		///   Gets the current user.
		/// </summary>
		/// <value>The current user.</value>
		public static User CurrentUser
		{
			get
			{
				// An existing identity takes precedence, so an authenticated caller is still
				// resolved normally inside a system context.
				if (CurrentUserIsSystem && !IdentityProvider.Current.HasIdentity)
					return InternalUsers.SystemUser;

				var user = Pelvazo.Caching.CacheProvider.CurrentUser[UserCacheKey] as User;
				if (user != null)
					return user;

				// Null results are not cached, so a failed lookup is retried on the next read.
				user = IdentityProvider.Current.HasIdentity ? UserFromIdentity(IdentityProvider.Current.CurrentIdentity) : null;
				if(user == null)
					return null;

				// The entry is dropped when either the security or the directory-access dependency
				// changes.
				Pelvazo.Caching.CacheProvider.CurrentUser.Insert(UserCacheKey, user, CacheDependencies.Security.Or(CacheDependencies.DirectoryAccess));
				return user;
			}
		}

		public static User UserFromIdentity(IIdentity userId)
		{
			try
			{
				Serilog.Log.Debug("Getting user for {UserName}", userId.Name);
				// The order matters: built-in identities are matched before the directory is
				// consulted.
				if (Equals(userId, InternalUsers.SystemUserIdentity))
					return InternalUsers.SystemUser;
				if(Equals(userId, InternalUsers.AnonymousUserIdentity))
					return InternalUsers.AnonymousUser;
				if(Equals(userId, InternalUsers.GuestUserIdentity))
					return InternalUsers.GuestUser;
				// A support identity matches either the exact built-in identity or the
				// IsSupportIdentity check.
				if (Equals(userId, InternalUsers.SupportUserIdentity) || InternalUsers.IsSupportIdentity(userId))
					return InternalUsers.SupportUser;

				return DirectoryAccessService.DirectoryAccess.GetPelvazoUser(userId);

			}
			catch(Exception ex)
			{
				// The exception is logged and swallowed, so callers only see a null user.
				Serilog.Log.Error(ex, "Error getting user for {UserName}", userId.Name);
			}
			return null;
		}

		public static bool CurrentUserIsSystem
		{
			get { return _currentUserIsSystem.Value; }
			set { _currentUserIsSystem.Value = value; }
		}

		public static bool IsSupportOrSystemUser(SecurityPrincipal principal)
		{
			// Inside a system context this is true whatever principal is passed.
			return CurrentUserIsSystem || IsSystemUser(principal) || IsSupportUser(principal);
		}

		public bool IsSupport
		{
			get { return Id is SupportId; }
		}

		public bool IsApiUser
		{
			get { return Id is ApiUserId; }
		}

		public static bool IsSupportUser(SecurityPrincipal principal)
		{
			var user = principal as User;
			if(user == null)
				return false;

			return user.IsSupport;
		}
		
		public bool IsSystem
		{
			// A user counts as system either by its Id type or by having the same Id as the
			// built-in system user.
			get { return Id is SystemUserId || InternalUsers.SystemUser.Id.Equals(Id); }
		}

		public static bool IsSystemUser(SecurityPrincipal principal)
		{
			var user = principal as User;
			if (user == null)
				return false;

			return user.IsSystem;
		}

		public bool IsAnonymous
		{
			get { return InternalUsers.AnonymousUser.Id.Equals(Id); }
		}

		public bool IsGuest
		{
			get { return Id is GuestId; }
		}

		public static bool IsGuestUser(SecurityPrincipal principal)
		{
			var user = principal as User;
			if (user == null)
				return false;

			return user.IsGuest;
		}

		public static User UserFromStore(string userName)
		{
			return UserDirectory.Instance.GetUser(userName);
		}

		/// <summary>
		///   Gets all the users in the directory.
		/// </summary>
		public static IEnumerable<User> GetAllUsers(SecurityPrincipal securityPrincipal)
		{
			return UserDirectory.Instance.GetAllUsers(securityPrincipal);
		}

		/// <summary>
		///   Gets all the users in the directory.
		/// </summary>
		public static IReadOnlyList<User> GetAllUsers(IEnumerable<SecurityPrincipal> securityPrincipals)
		{
			return UserDirectory.Instance.GetAllUsers(securityPrincipals);
		}

		/// <summary>
		///   Gets all the users in the directory.
		/// </summary>
		public static IEnumerable<User> GetAllUsers()
		{
			return UserDirectory.Instance.GetAllUsers();
		}

		/// <summary>
		///   Finds the users matching the specified search filter.
		/// </summary>
		/// <param name = "searchFilter">The search filter.</param>
		public static IEnumerable<User> FindUsers(string searchFilter)
		{
			return UserDirectory.Instance.FindUsers(searchFilter);
		}

		public override bool HasProfile
		{
			get
			{
				// Short-circuits, so principals that cannot have a profile never trigger the
				// profile cache lookup.
				return CanHaveProfile && base.HasProfile;
			}
		}

		public static string GetSid(SecurityPrincipal user)
		{
			// Returns the identity string only for a PrincipalId whose identity type is Sid,
			// otherwise null.
			return (user.Id as PrincipalId)?.IdentityType == IdentityType.Sid ? (user.Id as PrincipalId).Identity : null;
		}

		public static User UnwrapLinkedApiUserIfLinked(User user, IApiUserRepository apiUserRepository)
		{
			// Non-linked users are returned as they are; linked ones are replaced by the API user
			// with the same Value.
			if ( !(user.Id is LinkedApiUserId apiUserId) )
				return user;
			
			return apiUserRepository.Get(new ApiUserId(apiUserId.Value)).ToUser();
		}
    }
}
