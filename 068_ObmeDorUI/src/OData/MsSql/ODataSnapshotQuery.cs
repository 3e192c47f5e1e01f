/*
 * Builds the page query over a snapshot: all columns, sorted by the snapshot's ordering column,
 * followed by the OFFSET/FETCH window, which needs that ORDER BY in SQL Server.
 */
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData.MsSql
{
	public static class ODataSnapshotQuery
	{
		public static string Build(
			TableId table,
			ODataQuery odataQuery,
			int pageSize)
		{
			var fromClause = new FromClause(table);
			var offsetClause = new OffsetClause(
				odataQuery.Skip, odataQuery.Top, pageSize);
			return
				$"SELECT * {fromClause} ORDER BY {TableSnapshotter.OrderingColumn} {offsetClause}";
		}
	}
}
