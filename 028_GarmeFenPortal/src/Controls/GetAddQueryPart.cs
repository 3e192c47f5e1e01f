/*
 * Factory that returns an AddQueryPart callback bound to a template instance query builder.
 */
using GarmeFen.Resources.Query.QueryBuilders;

namespace GarmeFen.Portal.Controls
{
	public delegate AddQueryPart GetAddQueryPart(TemplateInstanceQueryBuilder queryBuilder);
}
