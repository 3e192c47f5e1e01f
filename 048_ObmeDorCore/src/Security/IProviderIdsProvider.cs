/*
 * Returns the provider ids as a read-only list.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IProviderIdsProvider
	{
		IReadOnlyList<ProviderId> ProviderIds();
	}
}
