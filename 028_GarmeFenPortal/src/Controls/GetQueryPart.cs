/*
 * Resolves one query part for a placeholder helper and an MDX query.
 */
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate IQueryPart GetQueryPart(PlaceholderHelper helper, MdxQuery query);
}
