using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Olap.Query
{
	public static class FilterCollectionExtensions
	{

		/// <summary>
		/// Yields one connection-keyed query part per filter set, keyed by that set's connection;
		/// empty filter sets yield nothing.
		/// </summary>
		public static IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts(this FilterCollection filters)
		{
			return filters.FilterSets
				.Select(kv => new ConnectionQueryPart(kv.Key, kv.Value));
		}

	}
}
