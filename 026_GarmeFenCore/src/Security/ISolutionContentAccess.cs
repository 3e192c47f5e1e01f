/*
 * Tells whether a solution blocks a user from editing the given resource.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	public interface ISolutionContentAccess
	{
		bool EditingBlockedBySolution(ResourceProperties resource, SecurityPrincipal user);
	}
}
