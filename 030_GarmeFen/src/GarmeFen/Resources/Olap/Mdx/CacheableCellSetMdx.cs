/*
 * Caches cell-set query results by the GUID-normalized MDX text. A cache miss runs the query,
 * stores the fresh result and hands the caller a clone. Normalized GUIDs in member unique names
 * are restored before the set is returned.
 */
using System.Linq;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Olap.Mdx
{
	public class CacheableCellSetMdx : CacheableMdx<IPelvazoCellSet>
	{
		public CacheableCellSetMdx(string mdx, IQueryCache cache) : base(mdx, cache)
		{
			// Keeps the text as passed in, while the inherited CommandText holds the normalized
			// form.
			OriginalCommandText = mdx;
		}

		public string OriginalCommandText { get; private set; }
		public override IPelvazoCellSet GetResult(IAdomdQueryRunner queryRunner, string caller)
		{
			var result = GetResultFromCache();

			if (result == null)
			{
				var queryResult = queryRunner.GetCellSetResult(this, caller);
				InsertIntoCache(queryResult);
				// The caller gets a clone, so the rewrite of UniqueName below changes only the
				// returned copy and leaves the cached object as it was.
				result = queryResult.Clone();
			}

			FixNormalizedResult(result);

			return result;
		}

		/// <summary>
		/// Walks every member of every tuple on every axis and puts back the GUIDs that
		/// normalization replaced.
		/// </summary>
		protected void FixNormalizedResult(IPelvazoCellSet result)
		{
			foreach (var member in result.Axes.SelectMany(axis => axis.Tuples.SelectMany(tuple => tuple.Members)))
			{
				member.UniqueName = FixNormalizedString(member.UniqueName);
			}
		}

		public override IPelvazoCellSet GetResultFromCache()
		{
			return Cache.GetCellSetResult(this);
		}

		public override void InsertIntoCache(IPelvazoCellSet result)
		{
			Cache.InsertCellSetResult(this, result);
		}
	}
}
