/*
 * Supplies a filter taken from the query string to catalog queries: a non-empty stored string
 * becomes one static filter with query-string precedence that wraps it as a raw set filter.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Portal.Pages
{
    [Serializable]
    public class QueryStringFilterProvider : IFilterProvider
    {
        public QueryStringFilterProvider(string queryString)
        {
            QueryString = queryString;
        }

        [UsedImplicitly]
        internal string QueryString { get; set; }

        /// <summary>
        /// There is nothing to check here, so this does nothing.
        /// </summary>
        public void RunDiagnostics(ICubeConnectionInfo connection)
        {
        }

        public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
        {
            // An empty string yields no filters, and the catalog argument is ignored, so every
            // catalog gets the same filter.
            if (this.QueryString.IsNotEmpty())
                yield return new StaticFilter(FilterPrecedenceType.QueryString, new SetList(new RawSetFilter(this.QueryString)));
        }
    }
}
