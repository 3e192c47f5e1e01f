using System.Collections.Generic;

namespace GarmeFen.Core.Security;

/// <summary>
/// Used to filter identity information based on the license restrictions for the current installation.
/// </summary>
public interface ILicenseEnforcingPolicyReader
{
	/// <summary>
	/// Returns only the principals the current license allows.
	/// </summary>
	IEnumerable<SecurityPrincipal> MappedPrinciples(Policy policy);

	IEnumerable<Role> GetAssignedRoles(SecurityPrincipal securityPrincipal, Policy policy);
}
