/*
 * Builds AMO data managers registered as the single IAmoDataManagerFactory. Each manager wraps an
 * uncached one in a caching layer that shares one cache provider. Connections without server info
 * produce no manager.
 */
using System.Collections.Concurrent;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Caching;
using Pelvazo.Logging;

namespace Pelvazo.Olap.Amo
{
	/// <summary>
	/// Registered as a single instance, so every manager it creates shares the same ICacheProvider.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IAmoDataManagerFactory) })]
	public class CachingAmoDataManagerFactory : IAmoDataManagerFactory
	{
		private readonly IUncachedAmoDataManagerFactory _uncachedAmoDataManagerFactory;
		private readonly ICacheProvider cache;

		public CachingAmoDataManagerFactory(IUncachedAmoDataManagerFactory uncachedAmoDataManagerFactory, ICacheProvider cache)
		{
			_uncachedAmoDataManagerFactory = uncachedAmoDataManagerFactory;
			this.cache = cache;
		}

		public IAmoDataManager Create(IDatabaseConnectionInfo connectionInfo)
		{
			// Returns null instead of a manager when the server connection info is the null
			// object, so callers must handle a null result.
			if (ServerConnectionInfo.IsNull(connectionInfo.ServerConnectionInfo))
				return null;
			return new CachingAmoDataManager(_uncachedAmoDataManagerFactory.Create(connectionInfo), cache);
		}
	}
}
