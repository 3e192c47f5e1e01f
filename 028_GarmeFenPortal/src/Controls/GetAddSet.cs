/*
 * Factory that produces an AddSet callback from a placeholder helper and a query builder.
 */
using GarmeFen.Resources.Query.QueryBuilders;

namespace GarmeFen.Portal.Controls
{
	public delegate AddSet GetAddSet(PlaceholderHelper helper, QueryBuilder queryBuilder);
}
