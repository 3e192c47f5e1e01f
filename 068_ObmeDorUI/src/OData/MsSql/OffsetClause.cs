/*
 * Renders the OFFSET/FETCH window. Skip 20, top 50 and pageSize 100 give OFFSET 20 ROWS FETCH NEXT
 * 50 ROWS ONLY; with no top, pageSize rows are fetched.
 */
using System;

namespace ObmeDor.UI.OData.MsSql
{
	internal class OffsetClause
	{
		private long? skip;
		private long? top;
		private int pageSize;

		public OffsetClause(long? skip, long? top, int pageSize)
		{
			this.skip = skip;
			this.top = top;
			this.pageSize = pageSize;
		}

		public override string ToString()
		{
			return $"OFFSET {skip ?? 0} ROWS " +
				$"FETCH NEXT {RowLimit} ROWS ONLY";
		}

		private long RowLimit => Math.Min(pageSize, top ?? Int64.MaxValue);
	}
}
