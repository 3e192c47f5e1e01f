/*
 * Keeps at most one query-string filter at the front of a filterable's providers. Each call
 * removes every existing one first, so an empty filter just clears it.
 */
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Portal.Pages;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controllers
{
	public class QueryStringFilterer : IQueryStringFilterer
	{
		private readonly IFilterable filterable;

		public QueryStringFilterer(IFilterable filterable)
		{
			this.filterable = filterable;
		}

		public void SetFilter(string filter)
		{
			filterable.FilterProviders.RemoveAll(p => p is QueryStringFilterProvider);

			if(filter.IsNotEmpty())
			{
				var providers = filterable.FilterProviders
					.Prepend(new QueryStringFilterProvider(filter));

				filterable.FilterProviders.Init(providers);
			}
		}
	}
}
