/*
 * Builds Graph directory access either from client credentials with an optional base URL, or from
 * a delegate that supplies a token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security
{
	public interface IMicrosoftGraphApiDirectoryAccessFactory
	{
		IMicrosoftGraphApiDirectoryAccess Create(string tenantId, string clientId, string clientSecret, string baseUrl = null);
		IMicrosoftGraphApiDirectoryAccess Create(string tenantId, Func<CancellationToken, Task<string>> tokenProvider);
	}
}
