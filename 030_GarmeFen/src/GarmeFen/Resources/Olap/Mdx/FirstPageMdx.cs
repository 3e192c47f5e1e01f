/*
 * First page of a paged cell-set query. It caches its own result and, when the page turns out to
 * hold all the data, registers itself so the matching full-result query can reuse that cached
 * page.
 */
using System;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Olap.Mdx
{
	public class FirstPageMdx : CacheableCellSetMdx
	{
		private readonly ICacheableMdx<IPelvazoCellSet> _commonCacheable;
		private readonly IPagingRectangle _pagingRectangle;

		public FirstPageMdx(string mdx, ICacheableMdx<IPelvazoCellSet> commonCacheable, IPagingRectangle pagingRectangle, IQueryCache cache) : base(mdx, cache)
		{
			if (commonCacheable == null) throw new ArgumentNullException(nameof(commonCacheable));
			if (pagingRectangle == null) throw new ArgumentNullException(nameof(pagingRectangle));
			_commonCacheable = commonCacheable;
			_pagingRectangle = pagingRectangle;
		}

		public override void InsertIntoCache(IPelvazoCellSet result)
		{
			Cache.InsertCellSetResult(this, result);

			if (IsComplete(result))
			{
				// Stored under the common query's CacheKey, which is where
				// FullResultMdx.GetResultFromCache looks.
				Cache.SetSharedCacheable(_commonCacheable, this);
			}
		}

		/// <summary>
		/// The comparisons are strict because a page filled exactly to the rectangle may have more
		/// data beyond it. Example: with width 100 and height 50, 37 columns and 12 rows is
		/// complete, while 100 columns is not.
		/// </summary>
		private bool IsComplete(IPelvazoCellSet cellSet)
		{
			return
				cellSet.AxesReturned >= 2 &&
				cellSet.Axes.Count >= 2 &&
				cellSet.Axes[0].Tuples.Count < _pagingRectangle.Width &&
				cellSet.Axes[1].Tuples.Count < _pagingRectangle.Height;
		}
	}
}
