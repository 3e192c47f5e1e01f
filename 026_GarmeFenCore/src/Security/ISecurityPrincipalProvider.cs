/*
 * Resolves a SecurityPrincipal from a string user id.
 */
namespace GarmeFen.Core.Security
{
	public interface ISecurityPrincipalProvider
	{
		SecurityPrincipal FromId(string userId);
	}
}
