/*
 * Exposes role member providers in three ways: all of them, those for data sources, or one looked
 * up by provider id.
 */
using Pelvazo.Collections;
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IModelSecurityProviders
	{
		IEnumerable<IRoleMemberProvider> GetSecurityProviders();
		IEnumerable<IRoleMemberProvider> GetDataSourceSecurityProviders();
		IRoleMemberProvider GetSecurityProvider(ProviderId providerId);
	}
}
