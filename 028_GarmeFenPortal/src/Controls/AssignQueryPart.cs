/*
 * Callback that assigns a query part through a placeholder helper and returns nothing.
 */
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;
using Pelvazo.Query;

namespace GarmeFen.Portal.Controls
{
	public delegate void AssignQueryPart(PlaceholderHelper helper, IQueryPart queryPart);
}
