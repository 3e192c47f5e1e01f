using System.Collections.Generic;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Do not inline these functions as they are wrapped from existing objects in ActiveDirectoryUserPrincipal.cs
	/// </summary>
	public interface IUserPrincipal : IPrincipal
	{
		/// <summary>
		/// Do not inline this functions as they are wrapped from existing objects in ActiveDirectoryUserPrincipal.cs
		/// </summary>
		string EmailAddress { get; }

		/// <summary>
		/// Do not inline this functions as they are wrapped from existing objects in ActiveDirectoryUserPrincipal.cs
		/// </summary>
		bool? Enabled { get; }

		/// <summary>
		/// Do not inline this functions as they are wrapped from existing objects in ActiveDirectoryUserPrincipal.cs
		/// </summary>
		bool IsAccountLockedOut();

		/// <summary>Returns a list of immediate authorization group membership of the specified security principal.</summary>
		/// <exception cref="T:System.DirectoryServices.Protocols.ReferralChaseSessionException">The referral chasing option for the <see cref="P:System.DirectoryServices.Protocols.LdapConnection.SessionOptions" /> property is <see cref="F:System.DirectoryServices.Protocols.ReferralChasingOptions.None" />, but a referral was returned by the directory.</exception>
		/// <returns>A list of immediate authorization group membership of the specified security principal.</returns>
		IEnumerable<IPrincipal> AuthorizationGroups { get; }
	}
}
