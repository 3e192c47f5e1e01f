/*
 * Computes a principal's effective permissions under a given policy.
 */
namespace GarmeFen.Core.Security
{
	public interface IPermissionsService
	{
		Permissions GetEffectivePermissions(Policy policy, SecurityPrincipal securityPrincipal);
	}
}
