/*
 * Caches KPI query results, with the desired number format added to the cache key. Lookup, query
 * on a miss and cloning follow the same pattern as cell sets, and GUIDs are restored in each
 * boundary's Title before the result is returned.
 */
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Kpis;
using Pelvazo.Serialization;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Olap.Mdx
{
	public class CacheableKpiMdx : CacheableMdx<IKpiResult>, IKpiMdx
	{
		public CacheableKpiMdx(string mdx, NumberFormat desiredFormat, IQueryCache cache) : base(mdx, cache)
		{
			DesiredFormat = desiredFormat;
		}

		public NumberFormat DesiredFormat { get; }

		/// <summary>
		/// Example: the same MDX with a default FormatType gets the suffix "Cube", and with any
		/// other format type it gets that format's FormatString, so each format is cached
		/// separately.
		/// </summary>
		public override string CacheKey => base.CacheKey + DesiredFormat.Safe(GetFormatString);

		public override IKpiResult GetResult(IAdomdQueryRunner queryRunner, string caller)
		{
			var result = GetResultFromCache();

			if (result == null)
			{
				var queryResult = queryRunner.GetKpiResult(this, caller);
				InsertIntoCache(queryResult);
				// A binary clone is returned so that the Title rewrite below leaves the cached
				// result untouched.
				result = queryResult.BinaryClone();
			}

			FixNormalizedResult(result);

			return result;
		}

		private void FixNormalizedResult(IKpiResult result)
		{
			foreach (var kpi in result.Boundaries)
			{
				kpi.Title = FixNormalizedString(kpi.Title);
			}
		}

		public override IKpiResult GetResultFromCache()
		{
			return Cache.GetKpiResult(this);
		}

		public override void InsertIntoCache(IKpiResult result)
		{
			Cache.InsertKpiResult(this, result);
		}

		private static string GetFormatString(NumberFormat desiredFormat)
		{
			// Any non-default FormatType uses its FormatString even if that string is empty, which
			// can make different formats share a key.
			return desiredFormat.FormatType != default(NumberFormatType) ? desiredFormat.FormatString : "Cube";
		}
	}
}
