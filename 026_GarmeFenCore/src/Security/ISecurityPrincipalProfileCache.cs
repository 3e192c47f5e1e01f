using Pelvazo.Attributes;

namespace GarmeFen.Core.Security
{
	public interface ISecurityPrincipalProfileCache
	{
		/// <summary>
		/// May return null for the case where the directory returns null for the principal.
		/// </summary>
		[CanBeNull]
		Profile GetOrCreateProfile(SecurityPrincipal securityPrincipal);

		/// <summary>
		/// Returns null when nothing is cached or stored; nothing is created.
		/// </summary>
		[CanBeNull]
		Profile GetExistingProfile(SecurityPrincipal securityPrincipal);

		/// <summary>
		/// Removes cached profile for user
		/// </summary>
		void ClearCache(SecurityPrincipal securityPrincipal);
	}
}
