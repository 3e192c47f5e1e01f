/*
 * Stores and retrieves MDX query results per cube connection, using CubeCaching for storage and
 * for checks on cube processing. Result keys combine an MD5 of the query's CacheKey with an
 * Analysis Services security hash, and the effective query user is added when the MDX reads custom
 * data. Stored results are cloned on the way out so callers can modify them. The cache also maps a
 * common query to the first-page query whose cached page holds the full result.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap.Mdx;
using Pelvazo.Caching;
using Pelvazo.CubeModel;
using Pelvazo.JsonSerialization;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace GarmeFen.Resources.Olap
{
	public class QueryCache : IQueryCache
	{
		private readonly ICacheManager _cache;
		private readonly ICubeConnectionInfo _connection;

		public QueryCache([NotNull] ICacheManager cache, [NotNull] ICubeConnectionInfo connection)
		{
			if (cache == null) throw new ArgumentNullException(nameof(cache));
			if (connection == null) throw new ArgumentNullException(nameof(connection));

			_cache = cache;
			_connection = connection;
		}

		public IPelvazoCellSet GetCellSetResult(ICacheableMdx<IPelvazoCellSet> cellSetQuery)
		{
			// Returns a clone, so later changes by the caller don't reach the cached cell set. A
			// miss returns null.
			return GetResult(cellSetQuery)?.Clone();
		}

		public IKpiResult GetKpiResult(ICacheableMdx<IKpiResult> kpiQuery)
		{
			var result = GetResult(kpiQuery);
			return result == null ? null : result.BinaryClone();
		}

		T GetResult<T>(ICacheableMdx<T> queryCacheKey) where T : class
		{
			// Going through GetCubeItem means every lookup first checks whether the cube was
			// reprocessed.
			var item = CubeCaching.GetCubeItem(_cache, _connection, CacheKeyString(queryCacheKey));

			// An entry of another type, such as a KPI result under a colliding key, comes back as
			// null.
			return item as T;
		}

		public void InsertCellSetResult(ICacheableMdx<IPelvazoCellSet> mdx, IPelvazoCellSet result)
		{
			InsertResult(mdx, result);
		}

		public void InsertKpiResult(ICacheableMdx<IKpiResult> mdx, IKpiResult result)
		{
			InsertResult(mdx, result);
		}

		void InsertResult<TResult>(ICacheableMdx<TResult> queryCacheKey, TResult result) where TResult : class 
		{
			CubeCaching.InsertCubeItem(_cache, _connection, CacheKeyString(queryCacheKey), result);
		}

		string CacheKeyString<TResult>(ICacheableMdx<TResult> mdx) where TResult : class
		{
			// Example shape: "QueryCaching:" followed by the MD5 of the key, then the security
			// hash, then, in some cases, the user JSON.
			return "QueryCaching:" + mdx.CacheKey.MD5Hash() + UserHashIfRequired(_connection, mdx);
		}

		private static string UserHashIfRequired<TResult>(ICubeConnectionInfo cubeConnectionInfo, ICacheableMdx<TResult> mdx) where TResult : class
		{
			// The test is on CommandText, not CacheKey. Queries that mention GetCustomDataProperty
			// are also split per effective user, because results can differ between users with the
			// same security hash.
			return mdx.CommandText.Contains("GetCustomDataProperty") ? AnalysisServicesSecurityHash(cubeConnectionInfo) + QueryUserString(cubeConnectionInfo) : AnalysisServicesSecurityHash(cubeConnectionInfo);
		}

		static string AnalysisServicesSecurityHash(ICubeConnectionInfo cubeConnectionInfo)
		{
			return Pelvazo.Olap.StaticAnalysisServicesSecurityHashHelper.Instance().AnalysisServicesSecurityHash(cubeConnectionInfo);
		}

		static string QueryUserString(ICubeConnectionInfo cubeConnectionInfo)
		{
			// The user object is serialized to JSON and added to the key as is.
			return Pelvazo.Olap.StaticEffectiveQueryUserProvider.Instance().QueryUser(cubeConnectionInfo.ServerConnectionInfo).PelvazoToCleanJson();
		}

		public void SetSharedCacheable(ICacheableMdx<IPelvazoCellSet> commonCacheable, ICacheableMdx<IPelvazoCellSet> sharedCacheable)
		{
			// Stores the first-page query object itself, not its result. A later lookup reads the
			// result through that query's own cache key.
			CubeCaching.InsertCubeItem(_cache, _connection, BuildSharedCacheableCacheKey(commonCacheable), sharedCacheable);
		}

		public ICacheableMdx<IPelvazoCellSet> GetSharedCacheable(ICacheableMdx<IPelvazoCellSet> commonCacheable)
		{
			var key = BuildSharedCacheableCacheKey(commonCacheable);
			var item = CubeCaching.GetCubeItem(_cache, _connection, key);
			return item as ICacheableMdx<IPelvazoCellSet>;
		}

		private static string BuildSharedCacheableCacheKey(ICacheableMdx<IPelvazoCellSet> commonCacheable)
		{
			// Unlike result keys, this key uses the raw CacheKey without the MD5 or the security
			// suffix.
			return "SharedCacheable:" + commonCacheable.CacheKey;
		}
	}
}
