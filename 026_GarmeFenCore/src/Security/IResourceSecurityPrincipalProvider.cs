using System.Collections.Generic;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Lists who has access to a resource, with or without group expansion.
	/// </summary>
	public interface IResourceSecurityPrincipalProvider
	{
		/// <summary>
		/// This must NOT expand groups.
		/// </summary>
		IEnumerable<SecurityPrincipal> GetDirectPrincipalsWithAccess(ResourceProperties properties);

		/// <summary>
		/// This expands groups.
		/// </summary>
		IEnumerable<User> GetAllUsersWithAccess(ResourceProperties resourceProperties);
	}
}
