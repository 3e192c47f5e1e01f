/*
 * Carries parsed OData query options: select/expand, filter and order-by clauses, skip/top counts
 * and count flag.
 */
using Microsoft.OData.UriParser;

namespace ObmeDor.UI.OData;

public class ODataQuery
{
    public SelectExpandClause? Select { get; set; }
    public FilterClause? Filter { get; set; }
    public OrderByClause? OrderBy { get; set; }
    public long? Skip { get; set; }
    public long? Top { get; set; }
    public bool IncludeCount { get; set; }
}
