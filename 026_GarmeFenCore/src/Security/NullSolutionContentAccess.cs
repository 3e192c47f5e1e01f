/*
 * Reports editing as never blocked by a solution: any resource and user, including null, yield
 * false.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	public class NullSolutionContentAccess : ISolutionContentAccess
	{
		public bool EditingBlockedBySolution( ResourceProperties resource, SecurityPrincipal user )
		{
			return false;
		}
	}
}
