/*
 * Adds to the base drop context a settable factory that returns the query builder for a given MDX
 * query, which handlers call to edit the query.
 */
using System;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;

public class QueryDropContext : DropContext
{
	public QueryDropContext(TabDropInfo dropInfo, PlaceholderHelper placeholderHelper, Func<MdxQuery, QueryBuilder> getQueryBuilder) : base(dropInfo, placeholderHelper)
	{
		GetQueryBuilder = getQueryBuilder;
	}

	public Func<MdxQuery, QueryBuilder> GetQueryBuilder { get; set; }
}
