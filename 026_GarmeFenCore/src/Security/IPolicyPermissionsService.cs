/*
 * Computes a principal's effective permissions under a policy, with the same signature as
 * IPermissionsService.
 */
namespace GarmeFen.Core.Security
{
	public interface IPolicyPermissionsService
	{
		Permissions GetEffectivePermissions(Policy policy, SecurityPrincipal securityPrincipal);
	}
}
