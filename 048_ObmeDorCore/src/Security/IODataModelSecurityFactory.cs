/*
 * Asynchronously builds OData model security under a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.Security
{
	public interface IODataModelSecurityFactory
	{
		Task<IODataModelSecurity> CreateSecurity(CancellationToken cancellationToken);
	}
}
