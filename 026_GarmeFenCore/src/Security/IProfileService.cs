using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Loads, creates and deletes profiles and their personal folders.
	/// </summary>
	public interface IProfileService
	{
		Profile Get(Guid profileId);

		void Save(IProfile profile, Guid organizationId);

		void Delete(Profile profile);
		/// <summary>
		/// Does not impersonate the principal. Callers must impersonate if they wish.
		/// May return null for the case where the directory returns null for the principal.
		/// </summary>
		[CanBeNull]
		Profile GetOrCreateProfile(SecurityPrincipal securityPrincipal, IOrganization organization);

		/// <summary>
		/// Returns null when no profile exists; nothing is created.
		/// </summary>
		[CanBeNull]
		Profile GetExistingProfile(SecurityPrincipal securityPrincipal);

		/// <summary>
		/// Never returns null, unlike GetOrCreateProfile.
		/// </summary>
		[NotNull]
		Profile EnsureProfile(SecurityPrincipal securityPrincipal, IOrganization organization);

		/// <summary>
		/// Returns a flag about the personal folder, for example whether it had to be created.
		/// </summary>
		bool EnsurePersonalFolder(Profile profile, IOrganization organization);

		List<Profile> AllProfiles();

		IEnumerable<IProfile> AllUserProfiles();

		/// <summary>
		/// Creates a profile without checking for an existing one; GetOrCreateProfile avoids
		/// duplicates.
		/// </summary>
		Profile CreateProfile(SecurityPrincipal securityPrincipal, OrganizationId organizationId);
	}
}
