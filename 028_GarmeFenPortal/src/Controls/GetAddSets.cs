/*
 * Factory that produces an AddSets callback from a placeholder helper and a query builder.
 */
using GarmeFen.Resources.Query.QueryBuilders;

namespace GarmeFen.Portal.Controls
{
	public delegate AddSets GetAddSets(PlaceholderHelper helper, QueryBuilder queryBuilder);
}
