/*
 * Query for a full, unpaged cell set. It reuses a cached first page only when that page was
 * registered as complete, and otherwise runs the query directly without caching its result.
 */
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Olap.Mdx
{
	public class FullResultMdx : CacheableCellSetMdx
	{
		private readonly GuidNormalizedString _guidNormalizedParameterizedMdx;

		public FullResultMdx(string mdx, string parameterizedMdx, IQueryCache cache) : base(mdx, cache)
		{
			_guidNormalizedParameterizedMdx = new GuidNormalizedString(parameterizedMdx);
		}

		/// <summary>
		/// The key comes from the parameterized MDX, so it matches the key a FirstPageMdx registers
		/// when its common query is built from the same text.
		/// </summary>
		public override string CacheKey => _guidNormalizedParameterizedMdx.ToString();

		public override IPelvazoCellSet GetResult(IAdomdQueryRunner queryRunner, string caller)
		{
			var result = GetResultFromCache();

			if (result == null)
			{
				// The result is neither inserted into the cache nor cloned. Each miss runs the
				// query again.
				var queryResult = queryRunner.GetCellSetResult(this, caller);
				result = queryResult;
			}

			FixNormalizedResult(result);

			return result;
		}

		public override IPelvazoCellSet GetResultFromCache()
		{
			var sharedCacheable = Cache.GetSharedCacheable(this);

			// Returns null when no complete first page was registered. Otherwise it returns that
			// page's cached cell set, which QueryCache hands out as a clone.
			return sharedCacheable == null ? null : Cache.GetCellSetResult(sharedCacheable);
		}
	}
}
